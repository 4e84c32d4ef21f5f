/*
 * Switches the player's rope ability on and off through the shared animation controller; UseInFly
 * picks which of two flags is set, and only the ground mode touches the shoot button.
 */
using UnityEngine;
using Game.Character.CharacterController;

namespace Game.Items
{
    public class GameItemRope : GameItemAbility
    {
        public GameObject ShotRopeButton;
        public bool UseInFly = false;

        public override void Enable()
        {
            if (UseInFly)
            {
                
                PlayerManager.Instance.AnimationController.UseRopeWhileFlying = true;
            } else
            {
                PlayerManager.Instance.AnimationController.useRope = true;
                ShotRopeButton.SetActive(true);
            }
        }

        public override void Disable()
        {
            if (UseInFly)
            {
                PlayerManager.Instance.AnimationController.UseRopeWhileFlying = false;
            }
            else
            {
                PlayerManager.Instance.AnimationController.useRope = false;
                ShotRopeButton.SetActive(false);
                // Ends any rope flight under way once the ground rope is switched off.
                PlayerManager.Instance.AnimationController.AbortRopeFly();
            }
        }
    }
}
