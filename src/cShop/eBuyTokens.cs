using UnityEngine;

/// <summary>
/// On click, buys 15, 35 or 100 tokens through cShop according to amount; other amounts are
/// ignored.
/// </summary>
public class eBuyTokens : MonoBehaviour {
    public int amount = 0;
    public void OnClick()
    {
        if (amount == 15)
        {
            cShop.Buy15Tokens();
        }
        else if (amount == 35)
        {
            cShop.Buy35Tokens();
        }
        else if (amount == 100)
        {
            cShop.Buy100Tokens();
        }
    }
}
