/*
 * An item carrying an upgrade element; buying it runs no code of its own.
 */
namespace Game.Items {
    public class GameItemUpgrade : GameItem
    {
        public Game.Character.Stats.UpgradeElement UpgradeElement;

        public override void OnBuy()
        {
            
        }
    }
}
