using System;
using System.IO;
using System.Reflection;
using BTool;
using BTool.ButtonEvent;
using Core;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// A fresh world for one test: the engine stand-in reset, the game's singletons dropped and an empty save folder.
    /// </summary>
    internal static class TestWorld
    {
        internal static string Fresh()
        {
            EngineHost.Reset();
            BTool.BMonoBehaviour.canUpdate = true;
            string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(save);
            Application.persistentDataPath = save;
            foreach (Type type in typeof(Core.Global).Assembly.GetTypes())
            {
                foreach (string name in new[] { "self", "Self" })
                {
                    FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                    if (field != null && !field.IsLiteral && !type.IsGenericTypeDefinition && field.FieldType == type)
                    {
                        field.SetValue(null, null);
                    }
                }
            }
            return save;
        }

        /// <summary>
        /// Fresh world with the game's tables and a new profile loaded, as the start does.
        /// </summary>
        internal static void Started()
        {
            Fresh();
            Core.Global.Self.Create();
            Core.Global.Self.Init();
        }

        internal static void Press(Transform button)
        {
            ButtonListener listener = button.GetComponent<ButtonListener>();
            listener.OnPointerDown(null);
            listener.OnPointerUp(null);
        }

        internal static GameObject Inactive(string name)
        {
            GameObject root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        internal static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        internal static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>
        /// The bag slot as its prefab holds it: an EquipItem with its images on children.
        /// </summary>
        internal static EquipItem EquipItemOn(GameObject parent)
        {
            EquipItem item = Add<EquipItem>(parent, "equip");
            GameObject go = item.gameObject;
            item.bg = Add<Image>(go, "bg");
            item.icon = Add<Image>(go, "icon");
            item.outline = Add<Image>(go, "outline");
            item.outline2 = Add<Image>(go, "outline2");
            item.newPoint = Add<Image>(go, "newPoint");
            item.haveStarIcon = Add<Image>(go, "haveStarIcon");
            item.gou = Add<Image>(go, "gou");
            return item;
        }

        internal static GameObject EquipItemTemplate()
        {
            return EquipItemOn(Inactive("prefabs")).gameObject;
        }

        internal static T Part<T>(GameObject root) where T : Component
        {
            return Fill(Add<T>(root, typeof(T).Name));
        }

        /// <summary>
        /// A prefab as the scene holds it: an inactive object outside the scene with the script, filled.
        /// </summary>
        internal static T Template<T>() where T : Component
        {
            return Part<T>(Inactive("prefabs"));
        }

        private static readonly Type[] widgets = { typeof(GameObject), typeof(Transform), typeof(Text), typeof(Image), typeof(Button),
            typeof(SkeletonAnimation), typeof(BSlider), typeof(BScroll), typeof(EffectPlayer), typeof(BtnSkill), typeof(StarIcons), typeof(EquipItem) };

        /// <summary>
        /// Gives each empty public widget field of the script (and of its serializable holders) its own
        /// widget, filled in turn, and each empty array three; panels are left to the test.
        /// </summary>
        internal static T Fill<T>(T script) where T : Component
        {
            Fill(script, script.gameObject);
            return script;
        }

        private static void Fill(object target, GameObject owner)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(target);
                Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                if (value == null && field.FieldType.IsArray)
                {
                    field.SetValue(target, value = Array.CreateInstance(type, 3));
                }
                if (value is Array)
                {
                    Array array = (Array)value;
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(array.GetValue(i) ?? Widget(type, owner, field.Name + i), i);
                    }
                }
                else if (value == null)
                {
                    field.SetValue(target, Widget(type, owner, field.Name));
                }
            }
        }

        /// <summary>
        /// A widget on its own object in a holder (some scripts reach the holder), or null for a type that is none.
        /// </summary>
        private static object Widget(Type type, GameObject owner, string name)
        {
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.IsNested)
            {
                object holder = Activator.CreateInstance(type);
                Fill(holder, Child(owner, name));
                return holder;
            }
            if (Array.IndexOf(widgets, type) < 0)
            {
                return null;
            }
            GameObject go = Child(Child(owner, name), name);
            if (type == typeof(GameObject) || type == typeof(Transform))
            {
                return type == typeof(Transform) ? (object)go.transform : go;
            }
            Component component = go.AddComponent(type);
            if (type.Assembly == typeof(Global).Assembly)
            {
                Fill(component, go);
            }
            return component;
        }
    }
}
