/*
 * Builds the fail-recommend item list from the "failRecommendItems" text resource when the object
 * is constructed.
 */
using UnityEngine;
using System;

public class WeaponConfiguration {

	public class ShopItem {
		public string id;
	}

	public class FailRecommendItem {
		public ShopItem item;
		public bool isItem;
	}

	public FailRecommendItem[] failRecommendItems;

	// One item a line: id, isItem.
	public WeaponConfiguration()
	{
		// Empty lines are dropped and each line is trimmed; "gun,true" gives id gun with isItem
		// true.
		string[] lines = ((TextAsset)Resources.Load("failRecommendItems")).text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		failRecommendItems = new FailRecommendItem[lines.Length];
		for(int i = 0; i < lines.Length; i++)
		{
			string[] values = lines[i].Trim().Split(',');
			failRecommendItems[i] = new FailRecommendItem();
			failRecommendItems[i].item = new ShopItem();
			failRecommendItems[i].item.id = values[0];
			// bool.Parse ignores case, so "True" works, but any word other than true or false
			// throws.
			failRecommendItems[i].isItem = bool.Parse(values[1]);
		}
	}
}
