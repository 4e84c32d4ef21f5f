/*
 * Brings ObjectToRespawn back to the respawner's position. Enabling the component respawns the
 * object at once. While the component stays enabled, each frame in which the object is inactive
 * adds to a timer, and the object respawns once the timer reaches RespawnTime. Disabling the
 * component stops the timing.
 */
using UnityEngine;

namespace Game.GlobalComponent
{
    /// <summary>
    /// Keeps an object: once started, the object found inactive comes back at the respawner's
    /// place after RespawnTime seconds.
    /// </summary>
    public class ObjectRespawner : MonoBehaviour
    {
        public GameObject ObjectToRespawn;
        public float RespawnTime = 1f;

        private bool isStarted;
        private float inactiveTime;

        protected virtual void OnEnable()
        {
            isStarted = true;
            Respawn();
        }

        protected virtual void OnDisable()
        {
            isStarted = false;
        }

        private void Update()
        {
            // Time is counted only while the component is started and the object is inactive.
            if (!isStarted || ObjectToRespawn.activeSelf)
            {
                return;
            }

            // With RespawnTime 1 and frames of 0.25 s, the fourth inactive frame brings the timer
            // to 1 and respawns the object.
            inactiveTime += Time.deltaTime;
            if (inactiveTime >= RespawnTime)
            {
                Respawn();
            }
        }

        private void Respawn()
        {
            // The timer is reset here, so the next absence is timed from zero.
            inactiveTime = 0f;
            ObjectToRespawn.transform.position = transform.position;
            ObjectToRespawn.SetActive(true);
        }
    }
}
