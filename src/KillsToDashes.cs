/*
 * Draws a kill count as tally images under target: one s5 image for each full group of five, then
 * one of s1 to s4 for the rest. Each call rebuilds the tally from scratch.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillsToDashes : MonoBehaviour
{
    [SerializeField]
    private Image prefab;
    [SerializeField]
    private Sprite s1;
    [SerializeField]
    private Sprite s2;
    [SerializeField]
    private Sprite s3;
    [SerializeField]
    private Sprite s4;
    [SerializeField]
    private Sprite s5;
    [SerializeField]
    private Transform target;
    public void SetKills(int num)
    {
        clear();
        // 13 kills gives 2 fivers and a rest of 3, drawn as two s5 images followed by one s3.
        var fivers = num / 5;
        var rest = num - fivers * 5;

        spawnFivers(fivers);
        spawnRest(rest);
    }

    private void spawnFivers(int fivers)
    {
        for (int i = 0; i < fivers; i++)
        {
            spawn(s5);
        }
    }

    void spawn(Sprite s)
    {
        var img = Instantiate(prefab, Vector3.zero, Quaternion.identity, target);
        img.sprite = s;
    }

    private void spawnRest(int rest)
    {
        switch (rest)
        {
            case 1:
                spawn(s1);
                break;
            case 2:
                spawn(s2);
                break;
            case 3:
                spawn(s3);
                break;
            case 4:
                spawn(s4);
                break;
            // A rest of 0 adds no image.
            default:
                break;
        }
    }

    private void clear()
    {
        foreach (Transform child in target)
        {
            // Destroy is deferred to the end of the frame, so the old images are still children of
            // target while the new ones are added.
            Destroy(child.gameObject);
        }
    }
}
