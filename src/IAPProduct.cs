/*
 * Holds the fixed details of one purchasable product. The constructor sets every value once, and
 * PrintOut logs them for debugging.
 */
using UnityEngine;

public class IAPProduct
{
	public IAPProduct(string aID, string aTitle, string aDescription, string aPrice, string aCurrencySymbol)
	{
		productID = aID;
		title = aTitle;
		description = aDescription;
		price = aPrice;
		currencySymbol = aCurrencySymbol;
		// The symbol goes in front of the price with no space, so "$" and "0.99" give "$0.99".
		// PrintOut does not log this combined value.
		displayPrice = currencySymbol + aPrice;
	}

	public string productID { get; private set; }
	public string title { get; private set; }
	public string description { get; private set; }
	public string price { get; private set; }
	public string currencySymbol { get; private set; }
	public string displayPrice { get; private set; }

	public void PrintOut()
	{
		Debug.Log("Product with productID:" +productID +", Title: "+title+", Descripion: "+description+", Price: "+price+", CurrencySymbol: "+currencySymbol);
	}
}
