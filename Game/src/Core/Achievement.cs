/*
 * Holds one achievement table: a 5-by-6 grid of counters, which callers index by quality row and
 * profession column, plus a five-entry layer array.
 */
using BTool;

namespace Core
{
    public class Achievement
    {
        private int[,] allAchievement;
        private int[] currLayer;

        public Achievement()
        {
        }

        internal int[,] AllAchievement
        {
            get
            {
               if (allAchievement == null)
               {
                    allAchievement = new int[5,6];
               }
               return allAchievement;
            }
        }

        /// <summary>
        /// The getter rebuilds a zeroed array whenever the field is null, so setting null resets
        /// the layers rather than leaving them missing.
        /// </summary>
        internal int[] CurrLayer
        {
            get
            {
                if (currLayer == null)
                {
                    currLayer = new int[5];
                }
                return currLayer;
            }
            set
            {
                currLayer = value;
            }
        }

    }
}
