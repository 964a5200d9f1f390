using UnityEngine;

namespace FolderFactory
{
	/// <summary>
	/// Named root objects ("folders") that the toolkit keeps its own objects under.
	/// </summary>
	internal static class Folder
	{
		/// <summary>
		/// The root object of that name, created when the scene has none.
		/// </summary>
		internal static GameObject Get(string name)
		{
			GameObject folder = GameObject.Find(name);
			if (!folder)
			{
				folder = new GameObject(name);
			}
			return folder;
		}
	}
}
