namespace Game.GlobalComponent
{
    public class ManualObjectRespawner : ObjectRespawner
    {
        bool activated;

        protected override void OnEnable()
        {
            // Base enable logic runs only once Activate has set the flag, so enabling alone does
            // nothing.
            if (activated)
            {
                base.OnEnable();
            }
        }

        public void Activate()
        {
            activated = true;
            base.OnEnable();
        }

        public void Deactivate()
        {
            // Only clears the flag; later OnEnable calls skip the base logic, and no base method
            // is called here.
            activated = false;
        }
    }
}
