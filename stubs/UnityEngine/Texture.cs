// Stand-in for the Unity engine (UnityEngine): textures holding Color32 pixels (PNG size read from the
// header, PNG written for real), and plain rendering stand-ins (Material, Shader, Renderer, RenderTexture, Graphics, TextAnchor).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public enum FilterMode { Point, Bilinear }

	public enum RenderTextureFormat { ARGB32 = 0 }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }

	public class Texture : Object {
		protected int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture {
		Color32[] pixels;

		public Texture2D(int width, int height) {
			w = width;
			h = height;
			pixels = new Color32[width * height];
		}
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		// Coordinates outside the texture wrap around (Unity's default repeat mode).
		int Index(int x, int y) { return (((y % h) + h) % h) * w + ((x % w) + w) % w; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public void Apply() { }
		// Nothing is drawn into render textures here, so there is nothing to read back.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		// Size from the IHDR chunk; pixels start blank. Null when the data is not a PNG.
		internal static Texture2D FromPng(byte[] png) {
			if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') return null;
			Func<int, int> be = i => (png[i] << 24) | (png[i + 1] << 16) | (png[i + 2] << 8) | png[i + 3];
			return new Texture2D(be(16), be(20));
		}

		// 8-bit RGBA PNG; texture row 0 is the bottom, PNG rows go top down.
		public byte[] EncodeToPNG() {
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--) {
					z.WriteByte(0);
					for (int x = 0; x < w; x++) {
						Color32 c = pixels[y * w + x];
						z.Write(new byte[] { c.r, c.g, c.b, c.a }, 0, 4);
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w,
				(byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data) {
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			crc = ~crc;
			Action<uint> put = v => s.Write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
			put((uint)data.Length);
			s.Write(body, 0, body.Length);
			put(crc);
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader(); }
	}

	public class Material : Object {
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(Shader shader) { }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; floats.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component {
		Material mat;
		// As in Unity, reading material gives the renderer its own one if it has none.
		public Material material { get { return mat ?? (mat = new Material(Shader.Find("Diffuse"))); } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }
}
