// Stand-in for the Unity engine API (UnityEngine): value types (Vector2, Vector3, Rect, Color, Color32), assets
// (Sprite as a blank named placeholder, Texture2D), Animator and StateMachineBehaviour, Camera, Canvas, KeyCode,
// SerializeField and UnityException; and UnityEngine.Audio, which the game only names.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override bool Equals(object o) => o is Color c && (c.r, c.g, c.b, c.a) == (this.r, this.g, this.b, this.a);
        public override int GetHashCode() => (this.r, this.g, this.b, this.a).GetHashCode();
        public override string ToString() => $"RGBA({this.r:F3}, {this.g:F3}, {this.b:F3}, {this.a:F3})";
    }

    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        private static byte ToByte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>A blank (transparent) PNG of the texture's size: nothing is ever drawn here.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + 4 * this.width];
                for (int y = 0; y < this.height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BE(header, 0, (uint)this.width);
            BE(header, 4, (uint)this.height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void BE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BE(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                b[4 + i] = (byte)type[i];
            }
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
            }
            BE(b, 8 + data.Length, ~crc);
            s.Write(b, 0, b.Length);
        }
    }

    /// <summary>A blank placeholder: the art is not here, only the name.</summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Texture, rect and pivot are ignored in this stub, unlike Unity, where Sprite.Create cuts
        /// the sprite from that rectangle of the texture around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        /// <summary>No layout runs here, so there is nothing to rebuild.</summary>
        public static void ForceUpdateCanvases() { }
    }

    #region Animation
    public struct AnimatorStateInfo
    {
    }

    /// <summary>No controller asset exists: the Animator keeps the triggers set, nothing moves.</summary>
    public class Animator : Behaviour
    {
        /// <summary>
        /// Triggers is not part of Unity's Animator. Here each SetTrigger call appends its name, in
        /// order and with repeats, so tests can read the last one. Unity instead sets a parameter
        /// on the controller, which a transition then consumes.
        /// </summary>
        public List<string> Triggers { get; } = new List<string>();
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
            this.Triggers.Add(name);
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
    #endregion

    public enum KeyCode
    {
        Tab = 9, Return = 13, Escape = 27, Alpha1 = 49, Alpha2, Alpha3, Alpha4, Delete = 127,
        KeypadPeriod = 266, KeypadMinus = 269, KeypadPlus, KeypadEnter, PageUp = 280, PageDown, Mouse1 = 324
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Named by a using directive only (AuctionBuy.cs); nothing in it is used.</summary>
    public class AudioMixer : Object
    {
    }
}
