using UnityEngine;
using TMPro;

/// <summary>
/// InfoBubble with text fields for header and description. Can cache information for presentation
/// </summary>
public class StandardDescriptionInfoBubble : AbstractInfoBubble {
	[SerializeField]
	private TextMeshProUGUI headerField;
	[SerializeField]
	private TextMeshProUGUI descriptionField;

	private string cachedHeading;
	private string cachedDescription;

	public void SetCachedText(string heading, string description = ""){
		cachedHeading = heading;
		cachedDescription = description;
	}

	public override void ApplyCachedInformation() {
		headerField.text = cachedHeading;
		descriptionField.text = cachedDescription;
		descriptionField.gameObject.SetActive(cachedDescription != "");
	}
}
