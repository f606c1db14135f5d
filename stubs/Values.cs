// Stand-in for the Unity engine, not the engine: the value types, maths and logging that the
// scripts in src/ call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity
        {
            get { return new Quaternion { w = 1 }; }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color magenta { get { return new Color(1, 0, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.921568632f, 0.0156862754f, 1); } }

        /// <summary>
        /// Colours within float rounding of each other are equal.
        /// </summary>
        public static bool operator ==(Color lhs, Color rhs)
        {
            float r = lhs.r - rhs.r;
            float g = lhs.g - rhs.g;
            float b = lhs.b - rhs.b;
            float a = lhs.a - rhs.a;
            return r * r + g * g + b * b + a * a < 1e-10f;
        }

        public static bool operator !=(Color lhs, Color rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Color colour && this == colour;
        }

        public override int GetHashCode()
        {
            // In this stub every colour hashes to 0, unlike Unity, which hashes from the colour's
            // components; a constant hash does keep colours that compare equal within rounding in
            // the same hash bucket.
            return 0;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Pow(float f, float p)
        {
            return MathF.Pow(f, p);
        }

        public static float Sqrt(float f)
        {
            return MathF.Sqrt(f);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }
    }

    /// <summary>
    /// Logs to the console: messages to standard output, warnings and errors to standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
