// Stand-in for Unity's pictures: UnityEngine.Texture, Texture2D, RenderTexture, Graphics.Blit and
// Sprite. Pixels are real RGBA colours kept on the CPU, row 0 at the bottom as in Unity; PNG and
// JPG are decoded with StbImageSharp, and JPG is encoded with StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 }

	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		[NonSerialized] internal int w, h;
		[NonSerialized] internal Color[] pixels;

		public int width { get { return w; } }
		public int height { get { return h; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		internal void Resize(int width, int height)
		{
			w = Math.Max(width, 0);
			h = Math.Max(height, 0);
			pixels = new Color[w * h];
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// Format and mipChain are ignored in this stub and no mip levels exist, whereas Unity's
		/// texture takes the given format and, with mipChain true, a mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Resize(width, height); }

		public Color[] GetPixels(int miplevel = 0) { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors, int miplevel = 0)
		{
			if (colors == null || colors.Length < pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
		}

		/// <summary>
		/// Does nothing here because readers use the pixels directly; in Unity, Apply uploads
		/// changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Decodes a PNG or JPG into this texture, which takes the picture's size.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try
			{
				if (data == null || data.Length == 0) return false;
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null || image.Data == null) return false;
			Resize(image.Width, image.Height);
			for (int y = 0; y < h; y++)
			{
				int row = (h - 1 - y) * w * 4;
				for (int x = 0; x < w; x++)
				{
					int i = row + x * 4;
					pixels[y * w + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			}
			return true;
		}

		public byte[] EncodeToJPG(int quality = 75)
		{
			MemoryStream stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownBytes(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
			return stream.ToArray();
		}

		byte[] TopDownBytes()
		{
			byte[] data = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
			{
				int row = (h - 1 - y) * w * 4;
				for (int x = 0; x < w; x++)
				{
					Color c = pixels[y * w + x];
					int i = row + x * 4;
					data[i] = ToByte(c.r);
					data[i + 1] = ToByte(c.g);
					data[i + 2] = ToByte(c.b);
					data[i + 3] = ToByte(c.a);
				}
			}
			return data;
		}

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		// Copies a block of RenderTexture.active into this texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			if (from is null)
			{
				Debug.LogError("ReadPixels: no RenderTexture is active.");
				return;
			}
			int sx = (int)source.x, sy = (int)source.y;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int fx = sx + x, fy = sy + y;
					if (fx >= 0 && fy >= 0 && fx < from.w && fy < from.h) SetPixel(destX + x, destY + y, from.pixels[fy * from.w + fx]);
				}
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { Resize(width, height); }

		public static RenderTexture active { get; set; }

		/// <summary>
		/// Always builds a new texture, where Unity may hand back a pooled one.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }

		// Pixels live on the CPU here, so a released texture is left to the garbage collector.
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public static class Graphics
	{
		// Copies source into dest, scaling with point sampling.
		public static void Blit(Texture source, RenderTexture dest)
		{
			if (source.w == 0 || source.h == 0) return;
			for (int y = 0; y < dest.h; y++)
			{
				int sy = Math.Min((int)((y + 0.5) * source.h / dest.h), source.h - 1);
				for (int x = 0; x < dest.w; x++)
				{
					int sx = Math.Min((int)((x + 0.5) * source.w / dest.w), source.w - 1);
					dest.pixels[y * dest.w + x] = source.pixels[sy * source.w + sx];
				}
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		/// <summary>
		/// rect, pivot and pixelsPerUnit are ignored here; the sprite keeps only the texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture };
		}
	}
}
