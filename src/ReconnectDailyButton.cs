/*
 * Button handler that makes the daily mode controller pull its information again.
 */
using UnityEngine;

public class ReconnectDailyButton : MonoBehaviour {

  public void DoReconnect() {
    GameObjectSingleton<DailyModeController>.Instance.ForcePullInformation();
  }
	
}
