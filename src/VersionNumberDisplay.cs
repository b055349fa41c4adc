/*
 * Shows the application version and a shortened build commit in the attached text field, for
 * example "v1.0 [abc123]". When no commit resource exists, "loc" is shown instead.
 */
using TMPro;
using UnityEngine;


public class VersionNumberDisplay : MonoBehaviour
{
    private void Start()
    {
        var currentVersion = Application.version;
        var commit = GetGitCommit();

        var textField = GetComponent<TextMeshProUGUI>();
        // Cuts the commit to at most six characters; shorter text such as "loc" is shown whole.
        textField.text = $"v{currentVersion} [{commit.Substring(0, Mathf.Min(commit.Length, 6))}]";
    }

    public static string GetGitCommit()
    {
        var commitHash = Resources.Load<TextAsset>("_commit");
        return commitHash != null ? commitHash.text : "loc";
    }
}
