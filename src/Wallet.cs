/*
 * Tracks integer balances per currency in a dictionary, and a currency with no entry reads as 0.
 * Spend deducts only when the balance covers the price. TransferTo adds every balance into another
 * wallet and can clear this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Wallet
{
	[SerializeField]
	private Dictionary<Currency, int> _dict;

	public Wallet()
	{
		_dict = new Dictionary<Currency, int>();
	}
	public Wallet(Wallet other)
	{
		// Copies the dictionary, so later changes to either wallet do not affect the other.
		_dict = new Dictionary<Currency, int>(other._dict);
	}

	public void Add(CurrencyAmount ca)
	{
		if (!_dict.ContainsKey(ca.Currency))
		{
			_dict.Add(ca.Currency, 0);
		}
		_dict[ca.Currency] += ca.Amount;
	}

	public int Get(Currency c)
	{
		if (_dict.ContainsKey(c))
		{
			return _dict[c];
		}
		return 0;
	}

	public bool CanAfford(CurrencyAmount price)
	{
		return (Get(price.Currency) >= price.Amount);
	}

	public bool Spend(CurrencyAmount price)
	{
		if (CanAfford(price))
		{
			// A missing currency passes CanAfford only for prices of 0 or less, and then nothing
			// is written.
			if (_dict.ContainsKey(price.Currency))
			{
				_dict[price.Currency] -= price.Amount;
			}
			return true;
		}
		return false;
	}

	public void TransferTo(Wallet other, bool clear)
	{
		if (other != null)
		{
			foreach (var kvp in _dict)
			{
				other.Add(new CurrencyAmount(kvp.Key, kvp.Value));
			}
			if (clear)
			{
				Clear();
			}
		}
	}


	public void Clear()
	{
		_dict.Clear();
	}
}
