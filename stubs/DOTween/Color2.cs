// Stand-in for DG.Tweening.Color2: a pair of colours tweened together (a line's start and end colour).
using UnityEngine;

namespace DG.Tweening
{
    public struct Color2
    {
        public Color ca, cb;
        public Color2(Color ca, Color cb) { this.ca = ca; this.cb = cb; }
        public static Color2 operator +(Color2 a, Color2 b) => new Color2(a.ca + b.ca, a.cb + b.cb);
        public static Color2 operator -(Color2 a, Color2 b) => new Color2(a.ca - b.ca, a.cb - b.cb);
        public static Color2 operator *(Color2 a, float x) => new Color2(a.ca * x, a.cb * x);
    }
}
