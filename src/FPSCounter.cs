/*
 * Measures frames per second over intervals of real time and can draw the value in the top-left
 * corner with IMGUI.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float fps = 30f;
	public float updateInterval = 0.5f;

	private float lastInterval;
	private int frames = 0;

	public bool showGUI;
	public bool dontDestroy;
	
	
	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;

        if (dontDestroy)
        {
            DontDestroyOnLoad(gameObject);
        }
	}
	
	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// Averages over the whole interval; for example, 31 frames in 0.52 s give about 59.6
			// fps. Real time is used, so the time scale does not affect the result.
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
	}

	private void OnGUI()
	{
        if (showGUI)
        {
            int w = Screen.width, h = Screen.height;
            GUIStyle style = new GUIStyle();
            Rect rect = new Rect(20, 20, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            // Font size is a tenth of the screen height, for example 108 on a 1080-pixel screen.
            style.fontSize = h * 10 / 100;
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            // The format string drops decimals from the value.
            string text = string.Format("{0:0.} fps", fps);
            GUI.Label(rect, text, style);
        }
    }
}
