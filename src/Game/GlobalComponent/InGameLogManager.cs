/*
 * Shows the latest in-game message on one UI Text, which a static Instance set in Awake makes
 * reachable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GlobalComponent
{
    public class InGameLogManager : MonoBehaviour
    {
        public static InGameLogManager Instance;

        /// <summary>
        /// The on-screen text that shows the latest message.
        /// </summary>
        public Text MessageText;

        private void Awake()
        {
            Instance = this;
        }

        public void RegisterNewMessage(MessageType messageType, string message)
        {
            // The enum name comes before the text, so (NotEnough, "stamina") shows "NotEnough
            // stamina"; Trim removes surrounding whitespace.
            MessageText.text = (messageType + " " + message).Trim();
        }
    }
}
