namespace Game.Character.Extras
{
    public class RagdollStatus
    {
        /// <summary>
        /// May be unset.
        /// </summary>
        public RagdollWakeUper wakeUper;
    }
}
