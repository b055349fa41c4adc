using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/PixelBoy")]
public class PixelBoy : MonoBehaviour {
// Pixel width of the render texture on the X axis.
	public int w = 720;

// Camera this effect is attached to.
	public Camera cam;

// The height of the render texture. Calculated using pixelHeight / pixelWidth.
// This is automatically calculated using the width.
	int h;

// Initialize and verify that this effect is supported by the platform.
	protected void Start () {
		cam = GetComponent<Camera>();
		if(!SystemInfo.supportsImageEffects)
        {
            enabled = false;
        }
	}

// Update is called once per frame, used to calculate H using our W.
	void Update()
	{
		float frac = (float)cam.pixelHeight / (float)cam.pixelWidth;
		h = Mathf.RoundToInt(w * frac);
	}


// Responsible for creating our new low resolution texture and effectively
// transferring the colors from our hi-res target texture.
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		source.filterMode = FilterMode.Point;

// Create temporary low resolution renderTexture and verify point-filter. (This
// is important or Unity will blur our low resolution. Point makes it sharp.
		RenderTexture sm = RenderTexture.GetTemporary(w, h, -1);
		sm.filterMode = FilterMode.Point;

// Transfer colors from source to sm.
		Graphics.Blit(source, sm);

// Transfer colors from sm (low-res) back to the target texture. As a low res
// texture, the colors will be quite blocky when rendered.
		Graphics.Blit(sm, destination);

// Release temporary texture for next frame.
		RenderTexture.ReleaseTemporary(sm);
	}
}
