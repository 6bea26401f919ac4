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

	public static string cropPrice(string price)
	{
		string text = string.Empty;
		string text2 = string.Empty;
		bool flag = false;
		bool flag2 = false;
		for (int i = 0; i < price.Length; i++)
		{
			if ((price[i] >= '0' && price[i] <= '9') || price[i] == '.' || price[i] == ',')
			{
				int num = (int)price[i];
				if (!flag && num <= 57 && num >= 48)
				{
					flag = true;
				}
				if (!flag2)
				{
					if (!flag)
					{
						continue;
					}
					flag2 = (num == 44 || num == 46);
					if ((num > 57 || num < 48) && !flag2)
					{
						break;
					}
					if (flag2)
					{
						continue;
					}
					text += price[i];
				}
				else
				{
					if (num > 57 || num < 48)
					{
						break;
					}
					text2 += price[i];
				}
			}
		}
		if (text2.Length > 0 && text2 != "00" && text2 != "0")
		{
			text = text + "." + text2;
		}
		return text;
	}

	public string ID
	{
		get
		{
			return productIdentifier;
		}
	}
}
