/*
 * Publishes the scene's camera through a static Instance that Awake sets, so the component that
 * awakens last is the one left in Instance.
 */
using UnityEngine;

namespace Game.Character
{
    public class CameraManager : MonoBehaviour
    {
        public static CameraManager Instance;

        public Camera UnityCamera;

        private void Awake()
        {
            Instance = this;
        }
    }
}
