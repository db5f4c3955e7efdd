/*
 * Scales this object so its sprite's aspect ratio fits inside the anchor's scale, or inside fixed
 * bounds when no anchor is set. It also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleToFitBound : MonoBehaviour {

	public UISprite sprite;

	public Transform anchor;
	
	public float  rate;

	public Vector2 bounds = Vector2.zero;
	
	// Use this for initialization
	void Start () {
		// Start replaces any sprite set in the inspector with this object's own UISprite, then
		// applies the scale at once.
		sprite = GetComponent<UISprite> ();
		Update ();
	}
	
	// Update is called once per frame
	void Update () {

		if (anchor != null && sprite != null) {
			rate = sprite.GetAtlasSprite ().inner.width / sprite.GetAtlasSprite ().inner.height;
			// A sprite wider than the box fills its width; otherwise it fills the height. For
			// example, rate 2 in a 100×80 box (ratio 1.25) gives a scale of (100, 50, 1).
			if (rate > (anchor.localScale.x / anchor.localScale.y))
					transform.localScale = new Vector3 (anchor.localScale.x, anchor.localScale.x / rate, 1);
			else
					transform.localScale = new Vector3 (anchor.localScale.y * rate, anchor.localScale.y, 1);
		} else if(anchor == null && sprite != null && bounds != Vector2.zero){
			// Bounds are used only when no anchor is set and they are non-zero; otherwise the
			// scale is left unchanged.
			rate = sprite.GetAtlasSprite().inner.width / sprite.GetAtlasSprite().inner.height;
			if(rate > (bounds.x/bounds.y))
				transform.localScale = new Vector3(bounds.x,bounds.x/rate,1);
			else
				transform.localScale = new Vector3(bounds.y * rate,bounds.y,1);
		}
	}
}
