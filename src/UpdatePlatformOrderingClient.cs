/*
 * Fetches ad platform priorities as JSON from a configured URL each time the component is enabled
 * and copies them onto the matching platforms of the ad controller, which is then asked to rebuild
 * its weighted platform list. JsonUtility fills PlatformOrderDTO, so the response must be an
 * object with a platforms array whose entries hold platformId and priority.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;

[Serializable]
public class PlatformOrderDTO
{
    public PlatformPriority[] platforms;
}

[Serializable]
public class PlatformPriority
{
    public string platformId;
    public int priority;
}

public class UpdatePlatformOrderingClient : MonoBehaviour
{
    [SerializeField]
    private string endpointUrl;

    private ZENRIVAN.Ads.AdController adController;

    private void OnEnable()
    {
        adController = ZENRIVAN.Ads.AdController.Instance;
        StartCoroutine(tryPullPlatformOrder());
    }

    private IEnumerator tryPullPlatformOrder()
    {
        var request = new WWW(endpointUrl);
        yield return request;

        if (string.IsNullOrEmpty(request.error))
        {
            var dto = JsonUtility.FromJson<PlatformOrderDTO>(request.text);
            overridePlatformOrder(dto);
        }
        else
        {
            Debug.LogWarning("Couldn't pull platform order: " + request.error);
        }
    }

    private void overridePlatformOrder(PlatformOrderDTO order)
    {
        var serverPlatforms = adController.AvailablePlatforms;

        foreach (var p in order.platforms)
        {
            // Entries whose id matches no known platform are skipped, and platforms absent from
            // the response keep their current priority.
            var existingPlatform = serverPlatforms.FirstOrDefault(o => o.PlatformId == p.platformId);

            if (p == null || existingPlatform == null)
                continue;

            existingPlatform.Priority = p.priority;
        }

        adController.UpdateWeightedPlatforms();
    }
}
