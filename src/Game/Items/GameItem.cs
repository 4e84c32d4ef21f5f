using UnityEngine;

namespace Game.Items
{
    public class GameItem : MonoBehaviour
    {
        /// <summary>
        /// The shop's hook when the item is bought.
        /// </summary>
        public virtual void OnBuy()
        {
        }
    }
}
