using System.Collections.Generic;
using UnityEngine;
using BTool;

namespace Data
{
	/// <summary>
	/// The game's tables, each a text asset under Resources/Config read once on its first request.
	/// </summary>
	internal class GameConfig
	{
		private static GameConfig self;

		/// <summary>
		/// Suit table codes by index, in the order of ItemManager.GetCsvByEquipId.
		/// </summary>
		private static readonly string[] suitCodes = { "51", "52", "53", "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12" };

		private Dictionary<string, CsvData> tables = new Dictionary<string, CsvData>();

		private GameConfig()
		{
		}

		internal static GameConfig Create()
		{
			if (self == null)
			{
				self = new GameConfig();
			}
			return self;
		}

		private CsvData Read(string name)
		{
			CsvData table;
			if (!tables.TryGetValue(name, out table))
			{
				table = new CsvData((Resources.Load("Config/" + name) as TextAsset).text);
				tables.Add(name, table);
			}
			return table;
		}

		internal CsvData ReadAchievementConfig() { return Read("Achievement"); }

		/// <summary>
		/// Suit table index: 0 to 2 the suits 51 to 53, 3 to 14 the suits of maps 01 to 12.
		/// </summary>
		internal CsvData ReadEquipSuitConfig(int index) { return Read("Suit" + suitCodes[index]); }

		internal CsvData ReadForgeConfig() { return Read("Forge"); }

		internal CsvData ReadSkillEvolutionConfig() { return Read("SkillEvolution"); }

		internal CsvData ReadSkillConfig() { return Read("Skill"); }

		internal CsvData ReadStarConfig() { return Read("Star"); }

		internal CsvData ReadLevelsConfig() { return Read("Levels"); }

		internal CsvData ReadMapConfig() { return Read("Map"); }

		internal CsvData ReadMonsterConfig() { return Read("Monster"); }

		internal CsvData ReadShopConfig() { return Read("Shop"); }

		internal CsvData ReadStarLuckyConfig() { return Read("StarLucky"); }
	}
}
