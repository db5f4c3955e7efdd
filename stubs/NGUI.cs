// Small working replacement of the NGUI add-on: the widgets that the scripts use, with no drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;

	/// <summary>The width that the screen's aspect gives manualHeight.</summary>
	public int GetFixedWidth()
	{
		return manualHeight * Screen.width / Screen.height;
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect inner;
	}

	public List<Sprite> spriteList = new List<Sprite>();
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = new Color(1, 1, 1, 1);
	public UIAtlas atlas;

	public UIAtlas.Sprite GetAtlasSprite()
	{
		foreach(UIAtlas.Sprite sprite in atlas.spriteList)
		{
			if(sprite.name == spriteName)
			{
				return sprite;
			}
		}
		return null;
	}
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public float cellHeight = 200;
	public int maxPerLine = 0;

	/// <summary>Places the children in rows of maxPerLine (0: one row), cell by cell.</summary>
	public void Reposition()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
		}
	}
}

public class TweenScale : MonoBehaviour
{
	public Vector3 from = new Vector3(1, 1, 1);

	public void Reset()
	{
		transform.localScale = from;
	}
}

public class TweenRotation : MonoBehaviour
{
}

public static class NGUITools
{
	public static float soundVolume = 1;
}
