/*
 * Stat names whose ToString text is the PlayerPrefs key that StatsManager.GetStat reads.
 */
namespace Game.Character.Stats
{
    public enum StatsList
    {
        Telekinesis
    }
}
