/*
 * Quits the application, asking for confirmation first only when daily mode is active, since
 * quitting then loses daily progress.
 */
using UnityEngine;

public class QuitApplication : MonoBehaviour
{
    public void QuitApp()
    {
        if (!GameObjectSingleton<DailyModeController>.Instance.Active) {
            QuitAction();
           return;
        }

        Popup popup = Popup.Instance;
        popup.SetText("quit", "interface/daily_mode_progress_lost", true);
        // Cancelling only closes the popup. Confirming quits.
        popup.ShowPrompt(() =>
        {
            QuitAction();
        });
    }

    private void QuitAction() {
        Application.Quit();
    }
}
