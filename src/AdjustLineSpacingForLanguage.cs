/*
 * At Start, if the current I2 Localization language is in the list, sets the TextMeshPro line
 * spacing and adds top margin. Language changes made later are not applied.
 */
using I2.Loc;
using System.Linq;
using TMPro;
using UnityEngine;

public class AdjustLineSpacingForLanguage : MonoBehaviour {
	[SerializeField] private string[] targetLanguages;
	[SerializeField] private int targetLineSpacing;
	[SerializeField] private int additionalTopPadding = 2;

	private TMP_Text textField;

	private void Start() {
		string currentLang = LocalizationManager.CurrentLanguage;
		if(targetLanguages.Contains(currentLang)) {
			textField = GetComponent<TMP_Text>();
			textField.lineSpacing = targetLineSpacing;

			//Add some top margin, too. more or less magic number
			Vector4 margin = textField.margin;
			// In TMP's margin Vector4, y is the top margin.
			margin.y += additionalTopPadding;
			textField.margin = margin;
		}
	}
}
