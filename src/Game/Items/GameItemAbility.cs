/*
 * An item whose ability each subclass switches on through Enable and off through Disable.
 */
namespace Game.Items
{
    public abstract class GameItemAbility : GameItem
    {
        public abstract void Enable();

        public abstract void Disable();
    }
}
