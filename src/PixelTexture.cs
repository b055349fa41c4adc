/*
 * Flat grid of val and a pairs stored row by row, with an isNull flag marking a texture that is
 * not set.
 */
using UnityEngine;

[System.Serializable]
public class PixelTexture {

    [System.Serializable]
    public struct Pixel {
        public float val;
        public float a;
        public Pixel(float val, float a) {
            this.val = val;
            this.a = a;
        }
    }

    public Pixel[] texture;
    public int width, height;
    public bool isNull;

    public PixelTexture() {
        // Leaves the array unallocated, so pixel access fails until the sized constructor is used.
        isNull = true;
    }

    public PixelTexture(int width, int height) {
        this.width = width;
        this.height = height;
        texture = new Pixel[width * height];
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                SetPixel(x, y, new Pixel(0, 0));
            }
        }
        isNull = false;
    }

    public void SetPixel(int x, int y, Pixel pixel) {
        // Row-major index: with width 4, pixel (1, 2) is at 2*4+1 = 9. An x past the width lands
        // in the next row.
        texture[y * width + x] = pixel;
    }

    public Pixel GetPixel(int x, int y) {
        return texture[y * width + x];
    }

    public void SetToNull() {
        // Only sets the flag; the array and size are kept.
        isNull = true;
    }
}
