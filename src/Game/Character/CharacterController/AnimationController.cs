/*
 * Holds the player's main Animator and rope flags; AbortRopeFly clears the animator's RopeFly
 * bool, which the example reads back after a rope item is disabled.
 */
using UnityEngine;

namespace Game.Character.CharacterController
{
    public class AnimationController : MonoBehaviour
    {
        private const string RopeFlyName = "RopeFly";

        public Animator MainAnimator;
        public bool useRope;
        public bool UseRopeWhileFlying;

        /// <summary>
        /// Ends a rope flight under way.
        /// </summary>
        public void AbortRopeFly()
        {
            MainAnimator.SetBool(RopeFlyName, false);
        }
    }
}
