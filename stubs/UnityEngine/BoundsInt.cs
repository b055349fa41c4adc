// Stand-in for UnityEngine.BoundsInt and RectInt: integer boxes (position and size), computed for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct BoundsInt : IEquatable<BoundsInt>
    {
        [SerializeField] Vector3Int m_Position, m_Size;

        public BoundsInt(Vector3Int position, Vector3Int size) { m_Position = position; m_Size = size; }
        public BoundsInt(int xMin, int yMin, int zMin, int sizeX, int sizeY, int sizeZ) : this(new Vector3Int(xMin, yMin, zMin), new Vector3Int(sizeX, sizeY, sizeZ)) { }

        public Vector3Int position { get => m_Position; set => m_Position = value; }
        public Vector3Int size { get => m_Size; set => m_Size = value; }
        public int x { get => m_Position.x; set => m_Position.x = value; }
        public int y { get => m_Position.y; set => m_Position.y = value; }
        public int z { get => m_Position.z; set => m_Position.z = value; }
        public Vector3 center => new Vector3(x + m_Size.x / 2f, y + m_Size.y / 2f, z + m_Size.z / 2f);
        public Vector3Int min { get => new Vector3Int(xMin, yMin, zMin); set { xMin = value.x; yMin = value.y; zMin = value.z; } }
        public Vector3Int max { get => new Vector3Int(xMax, yMax, zMax); set { xMax = value.x; yMax = value.y; zMax = value.z; } }
        public int xMin { get => Math.Min(m_Position.x, m_Position.x + m_Size.x); set { var old = xMax; m_Position.x = value; m_Size.x = old - value; } }
        public int yMin { get => Math.Min(m_Position.y, m_Position.y + m_Size.y); set { var old = yMax; m_Position.y = value; m_Size.y = old - value; } }
        public int zMin { get => Math.Min(m_Position.z, m_Position.z + m_Size.z); set { var old = zMax; m_Position.z = value; m_Size.z = old - value; } }
        public int xMax { get => Math.Max(m_Position.x, m_Position.x + m_Size.x); set => m_Size.x = value - m_Position.x; }
        public int yMax { get => Math.Max(m_Position.y, m_Position.y + m_Size.y); set => m_Size.y = value - m_Position.y; }
        public int zMax { get => Math.Max(m_Position.z, m_Position.z + m_Size.z); set => m_Size.z = value - m_Position.z; }

        public void SetMinMax(Vector3Int min, Vector3Int max) { m_Position = min; m_Size = max - min; }
        public bool Contains(Vector3Int p) => p.x >= xMin && p.y >= yMin && p.z >= zMin && p.x < xMax && p.y < yMax && p.z < zMax;
        public void ClampToBounds(BoundsInt b) { var lo = Vector3Int.Max(min, b.min); var hi = Vector3Int.Min(max, b.max); SetMinMax(lo, Vector3Int.Max(lo, hi)); }

        // Every cell of the box, x fastest, then y, then z (as Unity).
        public PositionEnumerator allPositionsWithin => new PositionEnumerator(min, max);

        public struct PositionEnumerator : IEnumerator<Vector3Int>
        {
            readonly Vector3Int min, max;
            Vector3Int current;
            bool started;

            public PositionEnumerator(Vector3Int min, Vector3Int max) { this.min = min; this.max = max; current = min; started = false; }
            public PositionEnumerator GetEnumerator() => this;
            public Vector3Int Current => current;
            object IEnumerator.Current => current;
            public void Reset() { current = min; started = false; }
            public void Dispose() { }

            public bool MoveNext()
            {
                if (min.x >= max.x || min.y >= max.y || min.z >= max.z) return false;
                if (!started) { started = true; current = min; return true; }
                if (++current.x < max.x) return true;
                current.x = min.x;
                if (++current.y < max.y) return true;
                current.y = min.y;
                return ++current.z < max.z;
            }
        }

        public static bool operator ==(BoundsInt a, BoundsInt b) => a.m_Position == b.m_Position && a.m_Size == b.m_Size;
        public static bool operator !=(BoundsInt a, BoundsInt b) => !(a == b);
        public bool Equals(BoundsInt o) => this == o;
        public override bool Equals(object o) => o is BoundsInt b && this == b;
        public override int GetHashCode() => HashCode.Combine(m_Position, m_Size);
        public override string ToString() => $"Position: {m_Position}, Size: {m_Size}";
    }

    /// <summary>
    /// Unlike Unity's RectInt, this stub has no allPositionsWithin, SetMinMax or ClampToBounds.
    /// </summary>
    [Serializable]
    public struct RectInt : IEquatable<RectInt>
    {
        [SerializeField] int m_XMin, m_YMin, m_Width, m_Height;

        public RectInt(int x, int y, int width, int height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }
        public RectInt(Vector2Int position, Vector2Int size) : this(position.x, position.y, size.x, size.y) { }

        public int x { get => m_XMin; set => m_XMin = value; }
        public int y { get => m_YMin; set => m_YMin = value; }
        public int width { get => m_Width; set => m_Width = value; }
        public int height { get => m_Height; set => m_Height = value; }
        public Vector2Int position { get => new Vector2Int(m_XMin, m_YMin); set { m_XMin = value.x; m_YMin = value.y; } }
        public Vector2Int size { get => new Vector2Int(m_Width, m_Height); set { m_Width = value.x; m_Height = value.y; } }
        public Vector2 center => new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f);
        public int xMin { get => Math.Min(m_XMin, m_XMin + m_Width); set { var old = xMax; m_XMin = value; m_Width = old - value; } }
        public int yMin { get => Math.Min(m_YMin, m_YMin + m_Height); set { var old = yMax; m_YMin = value; m_Height = old - value; } }
        public int xMax { get => Math.Max(m_XMin, m_XMin + m_Width); set => m_Width = value - m_XMin; }
        public int yMax { get => Math.Max(m_YMin, m_YMin + m_Height); set => m_Height = value - m_YMin; }
        public Vector2Int min { get => new Vector2Int(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        public Vector2Int max { get => new Vector2Int(xMax, yMax); set { xMax = value.x; yMax = value.y; } }

        public bool Contains(Vector2Int p) => p.x >= xMin && p.y >= yMin && p.x < xMax && p.y < yMax;
        public bool Overlaps(RectInt o) => o.xMin < xMax && o.xMax > xMin && o.yMin < yMax && o.yMax > yMin;

        public static bool operator ==(RectInt a, RectInt b) => a.m_XMin == b.m_XMin && a.m_YMin == b.m_YMin && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
        public static bool operator !=(RectInt a, RectInt b) => !(a == b);
        public bool Equals(RectInt o) => this == o;
        public override bool Equals(object o) => o is RectInt r && this == r;
        public override int GetHashCode() => HashCode.Combine(m_XMin, m_YMin, m_Width, m_Height);
        public override string ToString() => $"(x:{m_XMin}, y:{m_YMin}, width:{m_Width}, height:{m_Height})";
    }
}
