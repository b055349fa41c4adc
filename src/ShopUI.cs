/*
 * Opens and closes the shop panel by tweening its scale, and scrolls to the top or to a named
 * category once the opening tween ends. A loading overlay stays up until the in-app rewarder
 * reports a purchase or a failure. The panel starts closed with the overlay hidden, and the
 * rewarder events are unsubscribed on destroy.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{
    [SerializeField] private ShopCategoryScrollPosition[] categoryPositions;
    [SerializeField] private ScrollRect scrollRect;
	[SerializeField] private GameObject loading = null;
	[SerializeField] private InAppRewarder rewarder = null;

    void Start()
    {
		// A zero-length tween closes the panel at startup, and the tween's completion deactivates
		// the object.
		closeShop(true);
		HideLoading();

		rewarder.PurchasedInApp   += OnPurchasedInApp;
		rewarder.PurchaseInAppFailed += OnPurchaseFailed;
	}

	private void OnPurchaseFailed(string purchaseFailureReason)
	{
		Debug.Log(purchaseFailureReason);
		HideLoading();
	}

	private void OnDestroy()
	{
        if (rewarder == null)
        {
            return;
        }

		rewarder.PurchasedInApp -= OnPurchasedInApp;
		rewarder.PurchaseInAppFailed -= OnPurchaseFailed;
	}

	private void OnPurchasedInApp() { HideLoading(); }

    public void ShowLoading()
    {
        loading.SetActive(true);
    }

    public void HideLoading()
    {
        loading.SetActive(false);
    }

    public void OpenShop()
    {
        gameObject.SetActive(true);
        // A normalized vertical position of 1 is the top of the scroll view.
        gameObject.transform.DOScale(1f, 0.5f).SetEase(Ease.InOutExpo).OnComplete(() => scrollRect.verticalNormalizedPosition = 1f);
    }

    public void CloseShop()
    {
        closeShop();
    }

    private void closeShop(bool immediate = false)
    {
        gameObject.transform.DOScale(0f, immediate ? 0f : 0.5f).SetEase(Ease.InOutExpo).OnComplete(() => gameObject.SetActive(false));
    }

    public void OpenShopAtCategory(string category)
    {
        gameObject.SetActive(true);
        // First throws if no entry matches the category, and the error surfaces in the tween's
        // completion callback rather than in this call.
        gameObject.transform.DOScale(1f, 0.5f).SetEase(Ease.InOutExpo).OnComplete(() =>
            scrollRect.verticalNormalizedPosition = categoryPositions.First(t => t.category == category).scrollPosition);
    }
}
