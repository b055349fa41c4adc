/*
 * Shows the health of the CharacterBehaviour on this object as a fill bar, a whole-number text and
 * a colour from the health thresholds. The display redraws on every HealthChanged event, and Setup
 * draws it once at the start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterOnScreenInformation : MonoBehaviour
{
    private Character character;
    [SerializeField]
    private Image panel;
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private HealthThresholdGroup healthThresholdGroup;
    
    void Start()
    {        
        // Needs a CharacterBehaviour on the same object.
        Setup(GetComponent<CharacterBehaviour>().Character);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the stats from calling into the destroyed display. This relies on
        // Setup having run.
        character.Stats.HealthChanged -= UpdateHealth;
    }

    private void Setup(Character character)
    {
        this.character = character;

        character.Stats.HealthChanged += UpdateHealth;
        UpdateHealth(character.Stats.CurrentHealth, character.Stats.CurrentHealth);
    }

    public void UpdateHealth(float old, float curr)
    {
        // Reads the stats directly, so the event arguments are not used.
        var health = character.Stats.CurrentHealth;
        var maxHealth = character.Stats.MaxHealth;
        // For example, 50 of 200 health gives a fill of 0.25 and the text 50. Health of 0.6 shows
        // 0 because the cast truncates.
        var fill = health / maxHealth;

        panel.fillAmount = fill;
        text.text = ((int)health).ToString();
        panel.color = healthThresholdGroup.GetColor(fill);
    }
}
