/*
 * Shows the balance as "[$]" plus the amount, rewriting the label only when the balance changes,
 * and hides the game and shop objects when enabled.
 */
using UnityEngine;

public class MoneyCotroller : MonoBehaviour {
    public GameObject Game;

    public GameObject Shop;

    public UILabel Money;

    public void OnEnable()
    {
        Game.SetActive(false);
        Shop.SetActive(false);
    }

    private int _lastmoney;

    public void Start()
    {
        Money.text = "[$]0";
        // Caching zero makes the first Update rewrite the label whenever the balance is nonzero.
        _lastmoney = 0;
    }

    public void Update()
    {
        if (_lastmoney != PlayerParams.Money)
        {
            _lastmoney = PlayerParams.Money.Value;
            Money.text = "[$]" + PlayerParams.Money;
        }
    }
}
