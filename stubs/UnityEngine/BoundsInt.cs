// Stand-in for UnityEngine.BoundsInt and RectInt: integer boxes (position and size), computed for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct BoundsInt : IEquatable<BoundsInt>
    {
        Vector3Int position_, size_;

        public BoundsInt(Vector3Int position, Vector3Int size) { position_ = position; size_ = size; }
        public BoundsInt(int xMin, int yMin, int zMin, int sizeX, int sizeY, int sizeZ) : this(new Vector3Int(xMin, yMin, zMin), new Vector3Int(sizeX, sizeY, sizeZ)) { }

        public Vector3Int position { get => position_; set => position_ = value; }
        public Vector3Int size { get => size_; set => size_ = value; }
        public int x { get => position_.x; set => position_.x = value; }
        public int y { get => position_.y; set => position_.y = value; }
        public int z { get => position_.z; set => position_.z = value; }
        public Vector3 center => new Vector3(x + size_.x / 2f, y + size_.y / 2f, z + size_.z / 2f);
        public Vector3Int min { get => new Vector3Int(xMin, yMin, zMin); set { xMin = value.x; yMin = value.y; zMin = value.z; } }
        public Vector3Int max { get => new Vector3Int(xMax, yMax, zMax); set { xMax = value.x; yMax = value.y; zMax = value.z; } }
        public int xMin { get => Math.Min(position_.x, position_.x + size_.x); set { var old = xMax; position_.x = value; size_.x = old - value; } }
        public int yMin { get => Math.Min(position_.y, position_.y + size_.y); set { var old = yMax; position_.y = value; size_.y = old - value; } }
        public int zMin { get => Math.Min(position_.z, position_.z + size_.z); set { var old = zMax; position_.z = value; size_.z = old - value; } }
        public int xMax { get => Math.Max(position_.x, position_.x + size_.x); set => size_.x = value - position_.x; }
        public int yMax { get => Math.Max(position_.y, position_.y + size_.y); set => size_.y = value - position_.y; }
        public int zMax { get => Math.Max(position_.z, position_.z + size_.z); set => size_.z = value - position_.z; }

        public void SetMinMax(Vector3Int min, Vector3Int max) { position_ = min; size_ = max - min; }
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

        public static bool operator ==(BoundsInt a, BoundsInt b) => a.position_ == b.position_ && a.size_ == b.size_;
        public static bool operator !=(BoundsInt a, BoundsInt b) => !(a == b);
        public bool Equals(BoundsInt o) => this == o;
        public override bool Equals(object o) => o is BoundsInt b && this == b;
        public override int GetHashCode() => HashCode.Combine(position_, size_);
        public override string ToString() => $"Position: {position_}, Size: {size_}";
    }

    [Serializable]
    public struct RectInt : IEquatable<RectInt>
    {
        int x_, y_, width_, height_;

        public RectInt(int x, int y, int width, int height) { x_ = x; y_ = y; width_ = width; height_ = height; }
        public RectInt(Vector2Int position, Vector2Int size) : this(position.x, position.y, size.x, size.y) { }

        public int x { get => x_; set => x_ = value; }
        public int y { get => y_; set => y_ = value; }
        public int width { get => width_; set => width_ = value; }
        public int height { get => height_; set => height_ = value; }
        public Vector2Int position { get => new Vector2Int(x_, y_); set { x_ = value.x; y_ = value.y; } }
        public Vector2Int size { get => new Vector2Int(width_, height_); set { width_ = value.x; height_ = value.y; } }
        public Vector2 center => new Vector2(x_ + width_ / 2f, y_ + height_ / 2f);
        public int xMin { get => Math.Min(x_, x_ + width_); set { var old = xMax; x_ = value; width_ = old - value; } }
        public int yMin { get => Math.Min(y_, y_ + height_); set { var old = yMax; y_ = value; height_ = old - value; } }
        public int xMax { get => Math.Max(x_, x_ + width_); set => width_ = value - x_; }
        public int yMax { get => Math.Max(y_, y_ + height_); set => height_ = value - y_; }
        public Vector2Int min { get => new Vector2Int(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        public Vector2Int max { get => new Vector2Int(xMax, yMax); set { xMax = value.x; yMax = value.y; } }

        public bool Contains(Vector2Int p) => p.x >= xMin && p.y >= yMin && p.x < xMax && p.y < yMax;
        public bool Overlaps(RectInt o) => o.xMin < xMax && o.xMax > xMin && o.yMin < yMax && o.yMax > yMin;

        public static bool operator ==(RectInt a, RectInt b) => a.x_ == b.x_ && a.y_ == b.y_ && a.width_ == b.width_ && a.height_ == b.height_;
        public static bool operator !=(RectInt a, RectInt b) => !(a == b);
        public bool Equals(RectInt o) => this == o;
        public override bool Equals(object o) => o is RectInt r && this == r;
        public override int GetHashCode() => HashCode.Combine(x_, y_, width_, height_);
        public override string ToString() => $"(x:{x_}, y:{y_}, width:{width_}, height:{height_})";
    }
}
