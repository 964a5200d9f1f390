using System.Collections.Generic;
using FolderFactory;
using UnityEngine;
using UnityEngine.UI;

namespace BTool
{
	/// <summary>
	/// The open popup windows, one per window prefab, under the scene's "Popups" object.
	/// </summary>
	internal class PopupManager
	{
		private static PopupManager self;

		internal static PopupManager Self
		{
			get
			{
				if (self == null)
				{
					self = new PopupManager();
				}
				return self;
			}
		}

		/// <summary>
		/// The open window of each prefab, by the prefab's name.
		/// </summary>
		private readonly Dictionary<string, Window> windows = new Dictionary<string, Window>();

		/// <summary>
		/// Shows the prefab's window at pos, instantiating it unless it is open already and not going
		/// out (then it is shown again). With isMask a dark mask lies behind the window; with
		/// maskClose releasing a press on the mask sends the window out.
		/// </summary>
		internal Window Popup(GameObject prefab, Vector3 pos, bool isMask = true, bool maskClose = false)
		{
			Window window;
			if (!windows.TryGetValue(prefab.name, out window) || !window || window.isOut)
			{
				GameObject go = (GameObject)Object.Instantiate(prefab);
				go.transform.SetParent(Folder.Get("Popups").transform);
				window = go.GetComponent<Window>();
				windows[prefab.name] = window;
				if (isMask)
				{
					GameObject mask = new GameObject("Mask");
					mask.transform.SetParent(go.transform);
					mask.transform.SetAsFirstSibling();
					Color color = Color.black;
					color.a = 0.5f;
					mask.AddComponent<Image>().color = color;
					if (maskClose)
					{
						BTools.SetButtonEvent(mask.transform, isDown =>
						{
							if (!isDown)
							{
								window.Out();
							}
						});
					}
				}
			}
			window.gameObject.SetActive(true);
			window.transform.localPosition = pos;
			return window;
		}

		/// <summary>
		/// Removes the prefab's open window at once.
		/// </summary>
		internal void UnPopup(GameObject prefab)
		{
			Window window;
			if (windows.TryGetValue(prefab.name, out window))
			{
				windows.Remove(prefab.name);
				if (window)
				{
					Object.Destroy(window.gameObject);
				}
			}
		}

		/// <summary>
		/// Hides or shows again every open window.
		/// </summary>
		internal void ShowAll(bool show)
		{
			foreach (Window window in windows.Values)
			{
				if (window)
				{
					window.gameObject.SetActive(show);
				}
			}
		}
	}
}
