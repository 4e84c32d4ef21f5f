namespace Game.Character.Stats
{
    /// <summary>
    /// A character stat element that an upgrade item is tied to.
    /// </summary>
    public class UpgradeElement
    {
    }
}
