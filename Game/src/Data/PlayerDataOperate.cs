using System.IO;
using UnityEngine;
using LitJson;

namespace Data
{
	/// <summary>
	/// Reads and writes the player's save, one JSON file PlayerData.json in
	/// Application.persistentDataPath.
	/// </summary>
	internal class PlayerDataOperate
	{
		private static PlayerDataOperate self;

		private PlayerDataOperate()
		{
		}

		internal static PlayerDataOperate Create()
		{
			if (self == null)
			{
				self = new PlayerDataOperate();
			}
			return self;
		}

		private string SavePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerData.json"); }
		}

		/// <summary>
		/// The saved data with found true, or a default struct with found false when there is no
		/// save yet.
		/// </summary>
		internal PlayerDataStruct ReadPlayerData(ref bool found)
		{
			found = File.Exists(SavePath);
			if (!found)
			{
				return new PlayerDataStruct();
			}
			return JsonMapper.ToObject<PlayerDataStruct>(File.ReadAllText(SavePath));
		}

		internal void SavePlayerData(PlayerDataStruct playerDataStruct)
		{
			File.WriteAllText(SavePath, JsonMapper.ToJson(playerDataStruct));
		}
	}
}
