/*
 * On click, activates both the shop object and the chosen shop page.
 */
using UnityEngine;

public class ShopActivator : MonoBehaviour {

    public GameObject Shop;

    public GameObject ShopPage;

    public void OnClick()
    {
        Shop.SetActive(true);
        ShopPage.SetActive(true);
    }
}
