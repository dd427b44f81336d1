/*
 * Fills one shop entry's price, count, name and description labels from a Hashtable; the cash
 * variant also passes the entry's index to its Buy button.
 */
using System.Collections;
using UnityEngine;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.ExternalLibrary;
using solvoLix.Manager;
using solvoLix.GUI;
using solvoLix;
using tk2dRuntime;
using Packet.Web;
using UnityEngine.UI;

public class ZZVRP_ShopItem : ZZViewReceiverPanel
{
	public void UpdateShopItemCash(Hashtable _parameter)
	{
		// Each key must hold a boxed int or string. A missing key unboxes null and throws, and an
		// int stored as another numeric type throws InvalidCastException.
		int cost = (int)_parameter["cost"];
		int count = (int)_parameter["count"];
		string itemName = (string)_parameter["itemName"];
		string itemDesc = (string)_parameter["itemDesc"];
		
		// "#,##0" groups thousands, so a cost of 1234567 shows as "$1,234,567". The inventory
		// variant below shows the same number without the "$".
		labels["Label - PriceCount"].Text = "$" + cost.ToString("#,##0");
		labels["Label - ItemCount"].Text = count.ToString("#,##0");
		labels["Label - ItemName"].Text = itemName;
        labels["Label - Desc"].Text = itemDesc;

		int index = (int)_parameter["index"];
		// SendMessage calls SetButtonIndex on the button's components, so the Buy button knows
		// which entry it buys.
		guiObjects["Button - Buy"].SendMessage("SetButtonIndex", index);
	}
	
	public void UpdateShopInvenItem(Hashtable _parameter)
	{
		int cost = (int)_parameter["cost"];
		int count = (int)_parameter["count"];
		string itemName = (string)_parameter["itemName"];
		string itemDesc = (string)_parameter["itemDesc"];
		
		labels["Label - PriceCount"].Text = cost.ToString("#,##0");
		labels["Label - ItemCount"].Text = count.ToString("#,##0");
		labels["Label - ItemName"].Text = itemName;
		labels["Label - Desc"].Text = itemDesc;
	}
}
