namespace Game.Character.Stats
{
    /// <summary>
    /// A stat with a current amount between 0 and Max, such as stamina or health.
    /// </summary>
    public class CharacterStat
    {
        public float Current;
        public float Max;

        /// <summary>
        /// Adds delta, negative to drain, keeping the amount within 0 and Max.
        /// </summary>
        public void SetAmount(float delta)
        {
            Current = System.Math.Max(0f, System.Math.Min(Max, Current + delta));
        }
    }
}
