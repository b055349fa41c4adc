/*
 * Shows a cursor sprite at its native size, falling back to the default pointer when given null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsoleCursor : MonoBehaviour
{
	[SerializeField]
	private Image imageField;

	[SerializeField]
	private Sprite defaultPointer;

	public void Set(Sprite sprite)
	{
		if (sprite == null)
		{
			imageField.sprite = defaultPointer;
			imageField.SetNativeSize();
		}
		else
		{
			imageField.sprite = sprite;
			imageField.SetNativeSize();
		}
	}
}
