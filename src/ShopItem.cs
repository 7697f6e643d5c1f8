/*
 * A shop entry whose labels, icon and selection mark are driven through properties. WeaponItem
 * adds a weapon type, and OnClick forwards the item to the OnSelect callback that ShopController
 * assigns.
 */
using UnityEngine;

public class WeaponItem : ShopItem
{
    public WeaponType Type;
}

public class ShopItem : MonoBehaviour {

    public UILabel ItemName;
    public UILabel ItemPrice;
    public UISprite ItemIcon;
    public GameObject SelectMark;

    private int _price;

    public int Coins;

    [SerializeField]
    private string _prefab;

    public System.Action<ShopItem> OnSelect;

    public string Name
    {
        get { return ItemName.text; }
        set { ItemName.text = value; }
    }

    public int Price
    {
        get { return _price; }
        set { 
            _price = value; 
            ItemPrice.text = value.ToString(); 
            // A price of zero hides the price label.
            if (_price == 0) 
                ItemPrice.gameObject.SetActive(false);
        }
    }

    public string Prefab
    {
        get { return _prefab; }
        set { 
            // The icon sprite takes the prefab name, so the atlas needs a sprite with exactly that
            // name.
            ItemIcon.spriteName = value;
            ItemIcon.MakePixelPerfect();
            _prefab = value; 
        }
    }

    public bool Selected
    {
        // Selection state lives only in whether SelectMark is active.
        get { return SelectMark.activeSelf; }
        set { SelectMark.SetActive(value); }
    }

    public void OnClick()
    {
        if (OnSelect != null)
            OnSelect(this);
    }

    public void Scale(float value)
    {
        ItemIcon.transform.localScale *= value;
    }
}
