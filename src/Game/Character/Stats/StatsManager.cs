using UnityEngine;

namespace Game.Character.Stats
{
    public static class StatsManager
    {
        /// <summary>
        /// The saved level of a stat, 0 when none is saved.
        /// </summary>
        public static int GetStat(StatsList stat)
        {
            return PlayerPrefs.GetInt(stat.ToString(), 0);
        }
    }
}
