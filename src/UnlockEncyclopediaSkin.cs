/*
 * Unlocks the parent character's skin once on Start; a character without a skin unlocks nothing.
 */
using UnityEngine;

public class UnlockEncyclopediaSkin : MonoBehaviour
{
	[SerializeField] private EncyclopediaPersistency persistency;

	private void Start()
	{
		var skin = GetComponentInParent<CharacterBehaviour>().Character.Representation.Skin;
		if (skin == null)
			return;
		
		persistency.SetUnlockState(skin, true);
	}
}
