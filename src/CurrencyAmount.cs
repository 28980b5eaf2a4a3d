/*
 * An immutable pair of a currency and an integer amount, used by Wallet for credits and prices.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public struct CurrencyAmount
{
	[UnityEngine.SerializeField]
	private Currency _currency;
	[UnityEngine.SerializeField]
	private int _amount;

	public CurrencyAmount(Currency currency, int amount)
	{
		_currency = currency;
		_amount = amount;
	}

	public Currency Currency
	{
		get { return _currency; }
	}
	public int Amount
	{
		get { return _amount; }
	}
}
