/*
 * A component that holds a RagdollStatus, one created with each component.
 */
using UnityEngine;

namespace Game.Character.Extras
{
    public class RagdollDamageReciever : MonoBehaviour
    {
        public RagdollStatus RdStatus = new RagdollStatus();
    }
}
