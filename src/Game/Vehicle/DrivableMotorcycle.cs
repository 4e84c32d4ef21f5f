/*
 * Motorcycle state: its current driver, which DummyDriver.DropRagdoll sets to null when the driver
 * is knocked off.
 */
using UnityEngine;

namespace Game.Vehicle
{
    public class DrivableMotorcycle : MonoBehaviour
    {
        public Object CurrentDriver;
        public DummyDriver DummyDriver;
    }
}
