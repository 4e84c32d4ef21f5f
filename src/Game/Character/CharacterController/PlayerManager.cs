/*
 * Publishes the player's AnimationController through a static Instance set in Awake; the example's
 * rope check reads it from there.
 */
using UnityEngine;

namespace Game.Character.CharacterController
{
    public class PlayerManager : MonoBehaviour
    {
        public static PlayerManager Instance;

        public AnimationController AnimationController;

        private void Awake()
        {
            Instance = this;
        }
    }
}
