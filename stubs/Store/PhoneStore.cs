// Stand-in for the phone's app store (in-app billing): lists products, answers purchases unpaid, restores what was bought.
// Only PayFor, called from a test's own code, makes the next purchase of a product go through.
using System;
using System.Collections.Generic;
using System.Linq;

public static class PhoneStore
{
	public class Product
	{
		public string id, title, description, price, currencySymbol;
	}

	private const string NotPaidError = "payment not completed";

	private static readonly HashSet<string> paymentsReady = new HashSet<string>();
	private static readonly List<string> bought = new List<string>();

	// error is null on success.
	public static Product[] RequestProducts(string[] ids, out string error)
	{
		Console.WriteLine("[store] request products " + (ids == null ? "" : string.Join(", ", ids)));
		if (ids == null || ids.Length == 0)
		{
			error = "no product ids given";
			Console.WriteLine("[store] products: " + error);
			return new Product[0];
		}
		error = null;
		Product[] products = ids.Select(id => new Product {
			id = id, title = TitleFor(id), description = "Unlocks " + TitleFor(id), price = "0.99", currencySymbol = "$" }).ToArray();
		Console.WriteLine("[store] products: " + string.Join(", ", products.Select(product => product.id + " " + product.currencySymbol + product.price)));
		return products;
	}

	// Returns null when paid, else the error.
	public static string Purchase(string id)
	{
		Console.WriteLine("[store] purchase " + id);
		if (!paymentsReady.Remove(id))
		{
			Console.WriteLine("[store] purchase " + id + ": " + NotPaidError);
			return NotPaidError;
		}
		if (!bought.Contains(id)) bought.Add(id);
		Console.WriteLine("[store] purchase " + id + ": paid");
		return null;
	}

	// The ids bought through paid purchases; error is null on success.
	public static string[] Restore(out string error)
	{
		Console.WriteLine("[store] restore");
		error = null;
		Console.WriteLine("[store] restore: " + (bought.Count == 0 ? "nothing bought" : string.Join(", ", bought)));
		return bought.ToArray();
	}

	// For tests only: the player pays for the next purchase of this product.
	public static void PayFor(string id)
	{
		paymentsReady.Add(id);
		Console.WriteLine("[store] payment ready for " + id);
	}

	// "com.example.run.desert" -> "Desert"
	private static string TitleFor(string id)
	{
		string last = id.Substring(id.LastIndexOf('.') + 1).Replace('_', ' ');
		return last.Length == 0 ? id : char.ToUpperInvariant(last[0]) + last.Substring(1);
	}
}
