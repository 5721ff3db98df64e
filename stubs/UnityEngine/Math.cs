// Stand-in for Unity's Vector3, Quaternion and Random: the members the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        public static Vector3 operator /(Vector3 _a, float _d) => new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);

        public static float Distance(Vector3 _a, Vector3 _b) => (_a - _b).magnitude;

        public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDistance)
        {
            Vector3 d = _target - _current;
            return d.magnitude <= _maxDistance ? _target : _current + d / d.magnitude * _maxDistance;
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    /// <summary>Only the identity rotation is ever made here, so turning a vector leaves it as it is.</summary>
    public struct Quaternion
    {
        public static Quaternion identity => default;
        /// <summary>
        /// Returns the vector unturned for any rotation; Unity's operator rotates it.
        /// </summary>
        public static Vector3 operator *(Quaternion _rotation, Vector3 _point) => _point;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Next(), Next(), Next()); while (v.magnitude > 1);
                return v;
            }
        }

        static float Next() => (float)random.NextDouble() * 2 - 1;
    }
}
