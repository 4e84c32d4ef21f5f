/*
 * Passes button-down queries straight to Unity's Input, which is true only in the pressed frame.
 */
using UnityEngine;

namespace Game.Character
{
    public static class Controls
    {
        public static bool GetButtonDown(string buttonName)
        {
            return Input.GetButtonDown(buttonName);
        }
    }
}
