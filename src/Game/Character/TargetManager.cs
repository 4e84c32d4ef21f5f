using UnityEngine;

namespace Game.Character
{
    public class TargetManager : MonoBehaviour
    {
        public static TargetManager Instance;

        /// <summary>
        /// The crosshair's point on the screen, in pixels.
        /// </summary>
        public Vector3 CurrCrosshairPosition;

        private void Awake()
        {
            Instance = this;
        }
    }
}
