// Stand-in for Pathfinding.Int3: an integer position, world coordinates times 1000 (Int3.Precision).
using UnityEngine;

namespace Pathfinding
{
    public struct Int3 : System.IEquatable<Int3>
    {
        public const int Precision = 1000;
        public const float FloatPrecision = 1000f;
        public const float PrecisionFactor = 0.001f;

        public int x, y, z;

        public Int3(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }

        public Int3(Vector3 position)
        {
            x = (int)System.Math.Round(position.x * FloatPrecision);
            y = (int)System.Math.Round(position.y * FloatPrecision);
            z = (int)System.Math.Round(position.z * FloatPrecision);
        }

        public static explicit operator Int3(Vector3 v) => new Int3(v);
        public static explicit operator Vector3(Int3 i) => new Vector3(i.x * PrecisionFactor, i.y * PrecisionFactor, i.z * PrecisionFactor);

        public static Int3 operator +(Int3 a, Int3 b) => new Int3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Int3 operator -(Int3 a, Int3 b) => new Int3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static bool operator ==(Int3 a, Int3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Int3 a, Int3 b) => !(a == b);

        public bool Equals(Int3 other) => this == other;
        public override bool Equals(object obj) => obj is Int3 o && this == o;
        public override int GetHashCode() => x * 73856093 ^ y * 19349663 ^ z * 83492791;
        public override string ToString() => "( " + x + ", " + y + ", " + z + ")";
    }
}
