/*
 * Holds one level's enemy groups and which group is being fought, plus its star count, type and
 * kill counter. SetEnemys must be called before CurrGroup, NextGroup or IsLastGroup, because those
 * members read groups.
 */
using System.Collections.Generic;
using System;
namespace Core
{
	internal class Level
	{
        List<List<Actor>> groups;

		int currGroupIndex;
		internal List<List<Actor>> Groups
		{ get { return groups; } }

		internal List<Actor> CurrGroup
		{ get { return Groups[currGroupIndex]; } }

		int starCount;
		internal int StarCount
		{
			get { return starCount; }
			set { starCount = value; }
		}
		/// <summary>
		/// Left at its default, Normal, unless a caller sets it; Map sets Endless for its endless
		/// level.
		/// </summary>
		internal Type type;
		internal int killMonsterCount;

		internal enum Type
		{
			Normal, Endless
		}

		/// <summary>
		/// 构造关卡，暂时级别类型为普通
		/// </summary>
		/// <param name="starCount"></param>
		internal Level(int starCount)
		{
			this.starCount = starCount;
			currGroupIndex = 0;
		}

        internal void SetEnemys(List<List<Actor>> groups)
        {
            this.groups = groups;
            // Resets the cursor, so every new war starts from the first group.
            currGroupIndex = 0;
        }

		/// <summary>
		/// 推进
		/// </summary>
		/// <returns>返回是否推进到下一组</returns>
		internal bool NextGroup()
		{
			// At the last group the index is left unchanged and the call returns false.
			if (currGroupIndex == groups.Count - 1)
				return false;
			currGroupIndex++;
			return true;
		}

		internal bool IsLastGroup
		{ get { return currGroupIndex == groups.Count - 1; } }

		internal void Destroy()
		{
		}
	}
}
