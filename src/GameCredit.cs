/*
 * Serialized data for one credited person: the shown texts, the followed character, and its focus
 * rotation, zoom and hold time.
 */
using UnityEngine;

[System.Serializable]
public class GameCredit
{
	public string PersonName;

	public string[] Credits;

	public Transform InGameCharacter;

	public Sprite CharacterSprite;

	public float FocusRotation;

	public float FocusZoom;

	public float OverrideFocusTime = -1f;
}
