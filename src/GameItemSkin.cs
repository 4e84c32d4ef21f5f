/// <summary>
/// A skin that a costume set groups.
/// </summary>
public class GameItemSkin : Game.Items.GameItem
{
}
