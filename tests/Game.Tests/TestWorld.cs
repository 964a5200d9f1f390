using System;
using System.IO;
using System.Reflection;
using UnityEngine;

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
    }
}
