/*
 * DisplayReward holds what one reward card shows, and RewardDisplayGraphic renders it. The card
 * shows either a sprite in the icon Image or a prefab instance placed under the icon, plus a name
 * and an amount, and the animator's visible flag shows or hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.OptimizationTools;

[System.Serializable]
public class DisplayReward
{
    public string nameSingular;
    public string namePlural;
    public Sprite image;
    public GameObject gameObjectImage;
    public double amount;
}

public class RewardDisplayGraphic : MonoBehaviour
{
    [SerializeField] Text amountText;
    [SerializeField] Image icon;
    [SerializeField] Text nameText;

    readonly int visibleAnimatorId = Animator.StringToHash("visible");

    Animator animator;

    public void ShakeWindow()
    {
        // Looks up a RewardDisplayShake on a parent on every call.
        GetComponentInParent<RewardDisplayShake>().Shake();
    }

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void SetVisible(bool val)
    {
        animator.SetBool(visibleAnimatorId, val);
    }

    public void SetDisplayReward(DisplayReward reward)
    {
        //Remove old objects first if any
        foreach (Transform child in icon.transform)
        {
            Destroy(child.gameObject);
        }

        if (reward.gameObjectImage)
        {
            Transform imageTransform = Instantiate(reward.gameObjectImage).transform;

            imageTransform.SetParent(icon.transform);
            imageTransform.localPosition = Vector3.zero;
            imageTransform.localEulerAngles = Vector3.zero;
            imageTransform.localScale = Vector3.one;

            // The Image is hidden so only the prefab shows; the else branch re-enables it because
            // the card is reused.
            icon.enabled = false;
        }
        else
        {
            icon.enabled = true;
            icon.sprite = reward.image;
        }

        // Only amounts above 1 use the plural, so 1 and 0.5 both read singular.
        bool multiple = reward.amount > 1.0f;
        nameText.text = multiple ? reward.namePlural : reward.nameSingular;
        amountText.text = " x " + reward.amount;
    }
}
