/*
 * Buys a money pack. Without network access it shows a message; otherwise Code goes to Billing.Buy
 * as the product index. A successful purchase adds Money to the player's balance and saves it.
 */
using UnityEngine;

public class MoneyButton: MonoBehaviour {

    public int Code;

    public int Money;

    public void OnClick()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.LogError("No internet access");
            MessageBox.Show("No internet access", string.Empty);
            return;
        }
        Debug.Log("Buy: " + Code);
        Billing.Buy(Code, OnBuySuccess, OnBuyFailed);
    }

    public void OnBuySuccess()
    {
        PlayerParams.Money.Value += Money;
        PlayerParams.SaveMoney();
    }

    public void OnBuyFailed()
    {
        MessageBox.Show("Something wrong. Sorry!", "Purchase Error");
    }
}
