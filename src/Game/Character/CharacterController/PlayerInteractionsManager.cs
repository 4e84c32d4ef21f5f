/*
 * Publishes the player through a static Instance set in Awake; GPSManager and
 * SmartHumanoidController read the player's position through it every frame.
 */
using UnityEngine;

namespace Game.Character.CharacterController
{
    public class PlayerInteractionsManager : MonoBehaviour
    {
        public static PlayerInteractionsManager Instance;

        public Player Player;

        private void Awake()
        {
            Instance = this;
        }
    }
}
