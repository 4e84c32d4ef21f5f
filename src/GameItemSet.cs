/*
 * An item that bundles an array of skins together with SuperHeroSetIndex.
 */
using UnityEngine;

public class GameItemSet: Game.Items.GameItem
{
    [Space(10)]
    public GameItemSkin[] Skins;

    public int SuperHeroSetIndex;
}
