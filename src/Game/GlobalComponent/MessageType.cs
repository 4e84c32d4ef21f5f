/*
 * Message kinds, printed by name in front of the logged text.
 */
namespace Game.GlobalComponent
{
    public enum MessageType
    {
        NotEnough,
        NoTarget
    }
}
