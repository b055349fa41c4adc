/*
 * Fills the credit UI from a GameCredit, with a portrait, a name and one text field per credit
 * line. A null credit hides the name and all credit fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditDisplay : MonoBehaviour
{
	[SerializeField]
	private Text NameField;

	[SerializeField]
	private Image imageField;

	[SerializeField]
	private Text[] creditFields;

	public void SetCredit(GameCredit credit)
	{
		// Here the image keeps its previous sprite; only the texts are hidden.
		if (credit == null)
		{
			NameField.gameObject.SetActive(value: false);
			foreach (Text creditField in creditFields)
			{
				creditField.gameObject.SetActive(value: false);
			}
			return;
		}
		imageField.sprite = credit.CharacterSprite;
		NameField.gameObject.SetActive(value: true);
		NameField.text = credit.PersonName;
		// With three fields and two lines, fields 0 and 1 get text and field 2 is hidden; lines
		// beyond the field count are dropped.
		for (int j = 0; j < creditFields.Length; j++)
		{
			if (credit.Credits.Length > j)
			{
				creditFields[j].gameObject.SetActive(value: true);
				creditFields[j].text = credit.Credits[j];
			}
			else
			{
				creditFields[j].gameObject.SetActive(value: false);
			}
		}
	}
}
