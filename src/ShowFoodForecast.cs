using UnityEngine;

/// <summary>
/// Shows a bubble with food forecasting based on temporary items in the items panel.
/// </summary>
public class ShowFoodForecast : MonoBehaviour {
	[SerializeField]
	private Transform pivotPoint;
	private FoodForecastInfoBubble bubble;

	private void Start() {
		bubble = FindObjectOfType<FoodForecastInfoBubble>();
	}

	public void ShowBubble() {
		bubble.SetTarget(pivotPoint.position);
	}
	public void HideBubble() {
		bubble.Hide();
	}
}
