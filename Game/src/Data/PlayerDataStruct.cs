namespace Data
{
	/// <summary>
	/// The player's save: gold, diamonds, stars by colour, the maps' progress, what each hero
	/// wears, the package, the shop's first-buy flags and whether the game was shared.
	/// Public fields, so the JSON mapper writes and reads every one of them.
	/// </summary>
	internal struct PlayerDataStruct
	{
		public int golds;
		public int diamonds;
		public int[] stars;
		public Map[] maps;
		public OnActorsBody onActorsBody;
		public Equip[] allEquipsInPackage;
		public int[] shopIsFirstBuy;
		public bool hasShare;

		internal struct Equip
		{
			public string id;
			public Star[] stars;
			public int[] canUseSkillsIndex;
			public int[] skillLevels;
			public bool hadSeen;

			internal struct Star
			{
				/// <summary>
				/// The star's colour quality; -1 is an empty groove.
				/// </summary>
				public int quality;
			}
		}

		internal struct OnActorsBody
		{
			public Actor warrior;
			public Actor assasin;
			public Actor priest;

			internal struct Actor
			{
				public Equip weapon;
				public Equip cloth;
			}
		}

		internal struct Map
		{
			public int badges;
			public int[] crystals;
			public int[] levels;
			public int endlessLevelScore;
			public bool isOpen;
			public int[] equipsInForge;
			public Achievement equipAchievement;
			public Achievement monsterAchievement;

			internal class Achievement
			{
				public int[] row1;
				public int[] row2;
				public int[] row3;
				public int[] row4;
				public int[] row5;
				public int[] layer;
			}
		}
	}
}
