namespace Game.GlobalComponent
{
    /// <summary>
    /// Layer numbers that casts tell objects apart by.
    /// </summary>
    public enum CastLayer
    {
        PseudoDynamic = 8,
        Dynamic = 9,
        HumanoidHitbox = 10
    }
}
