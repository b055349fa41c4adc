/*
 * Opens the achievements screen through SocialAccess on a button press.
 */
using ZENRIVAN.Social;
using UnityEngine;

public class AchievementButton : MonoBehaviour {
	public void ShowAchievements() {
		SocialAccess.Instance.ShowAchievements();
	}
}
