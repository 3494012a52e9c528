// Part of the stand-in for the Unity engine: Resources and the asset types (text files; blank art and sound).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(TextAsset))
			{
				// Only .xml and .txt files are looked up here; Unity's TextAsset also covers other
				// text and .bytes files.
				foreach (string ext in new[] { ".xml", ".txt" })
				{
					string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = last };
				}
				return null;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject g;
				// Any path gives an object here, made empty on first request; Unity returns null
				// for a path with no asset.
				if (!templates.TryGetValue(path, out g) || g.destroyed)
				{
					g = new GameObject(last);
					g.self = false;
					g.scene = true;
					templates[path] = g;
				}
				return type == typeof(GameObject) ? g : g.GetComponent(type);
			}
			// Blank instance for any path; Unity returns null when no asset is there.
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = last;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		internal Texture2D() : this(8, 8, TextureFormat.ARGB32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] data)
		{
			// Only the PNG size is read and the pixels are left blank; Unity decodes the image,
			// JPG included.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			pixels = null;
			return true;
		}

		public Color[] GetPixels() { return (Color[])(pixels ?? new Color[width * height]).Clone(); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (pixels == null) pixels = new Color[width * height];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (x + i < width && y + j < height && j * blockWidth + i < colors.Length) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}

		public void Apply() { }

		// A blank (transparent) RGBA PNG of this texture's size.
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, (uint)width);
			Put(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + 4 * width];
				for (int y = 0; y < height; y++) zs.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Put(head, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			Put(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}
	}
}
