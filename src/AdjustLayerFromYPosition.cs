/*
 * Sets the sprite's sorting order once, from its starting height. For example, y 1.5 gives −1500,
 * so lower sprites draw in front.
 */
using UnityEngine;

public class AdjustLayerFromYPosition : MonoBehaviour {

	SpriteRenderer spriteRenderer;
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sortingOrder = (int)(-transform.position.y * 1000);
	}
}
