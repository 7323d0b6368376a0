// Stand-in for the Unibill purchasing plug-in: only its local virtual-currency balance. Nothing
// is ever bought.
using System.Collections.Generic;

public static class Unibiller
{
	static readonly Dictionary<string, decimal> balances = new Dictionary<string, decimal>();

	public static void CreditBalance(string currencyId, decimal amount) => balances[currencyId] = GetCurrencyBalance(currencyId) + amount;

	public static decimal GetCurrencyBalance(string currencyId) => balances.TryGetValue(currencyId, out decimal balance) ? balance : 0;

	internal static void Reset() => balances.Clear();
}
