/*
 * Holds one store product's identifier, title, description and price fields as values serialized
 * on a scene component, and has a static helper that reduces a localized price string to a plain
 * number with a '.' decimal point.
 */
using UnityEngine;

public sealed class AppStoreItem : MonoBehaviour
{
	[SerializeField]
	protected string productIdentifier;

	[SerializeField]
	public string title;

	[SerializeField]
	public string description;

	[SerializeField]
	public string price;

	[SerializeField]
	protected string currencySymbol;

	[SerializeField]
	public string currencyCode;

	[SerializeField]
	public string formattedPrice;

	private void Awake()
	{
		formattedPrice = string.Empty;
	}

	/// <summary>
	/// Non-digit characters other than '.' and ',' are ignored wherever they appear. The digits
	/// before the first separator are kept, then the digits after it; for example "$1,99" gives
	/// "1.99" and "€5.00" gives "5", because a fraction of "0" or "00" is dropped.
	/// </summary>
	public static string cropPrice(string price)
	{
		string cropped = string.Empty;
		string fractionPart = string.Empty;
		bool digitSeen = false;
		bool inFraction = false;
		for (int i = 0; i < price.Length; i++)
		{
			if ((price[i] >= '0' && price[i] <= '9') || price[i] == '.' || price[i] == ',')
			{
				int code = price[i];
				if (!digitSeen && code <= 57 && code >= 48)
				{
					digitSeen = true;
				}
				if (!inFraction)
				{
					// A separator that comes before the first digit is skipped, so ".5" gives "5".
					if (!digitSeen)
					{
						continue;
					}
					inFraction = (code == 44 || code == 46);
					if ((code > 57 || code < 48) && !inFraction)
					{
						break;
					}
					if (inFraction)
					{
						continue;
					}
					cropped += price[i];
				}
				else
				{
					// A second separator ends the scan, so "1.2.3" gives "1.2".
					if (code > 57 || code < 48)
					{
						break;
					}
					fractionPart += price[i];
				}
			}
		}
		// Any other fraction is kept as written, so "1.50" stays "1.50".
		if (fractionPart.Length > 0 && fractionPart != "00" && fractionPart != "0")
		{
			cropped = cropped + "." + fractionPart;
		}
		return cropped;
	}

	public string ID
	{
		get
		{
			return productIdentifier;
		}
	}
}
