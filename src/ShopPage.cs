/*
 * Holds one page's grid and the items PageContaner has added to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPage : MonoBehaviour {

    public UIGrid Grid;

    public List<ShopItem> Items = new List<ShopItem>();

}
