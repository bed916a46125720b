using System;
using System.Globalization;
using UnityEngine;

// one item cell of the shop: shows its price, or the sale price when a sale is on
public class pShopTabRef : MonoBehaviour
{
	public float price;				// the normal price, as the scene sets it
	public UILabel priceLabel;
	public GameObject oldPrice;		// the crossed out normal price
	public GameObject saleTag;

	public void UpdateCell(float saleValue, bool shouldShow)
	{
		NGUITools.SetActive(oldPrice, shouldShow);
		NGUITools.SetActive(saleTag, shouldShow);

		if (price <= 0)
		{
			return;
		}

		// store prices end in .99: 4.99 at 20% off is 3.99
		float shownPrice = price;
		if (shouldShow)
		{
			shownPrice = (float)Math.Floor(price * (1f - saleValue)) + 0.99f;
		}
		priceLabel.text = "$" + shownPrice.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
