// Stand-in for Unity's UnityEngine.Material, Texture, Texture2D and Sprite: assets that keep the values set on them (colours, texture offsets, sizes); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Material : Object
	{
		// Made on first use, so a material copied or made without its constructor still works.
		private Dictionary<string, Color> colors;
		private Dictionary<string, Vector2> textureOffsets;
		private Texture m_MainTexture;

		private Dictionary<string, Color> Colors
		{
			get { return colors ?? (colors = new Dictionary<string, Color>()); }
		}

		private Dictionary<string, Vector2> TextureOffsets
		{
			get { return textureOffsets ?? (textureOffsets = new Dictionary<string, Vector2>()); }
		}

		public Material()
		{
		}

		public Texture mainTexture
		{
			get { return m_MainTexture; }
			set { m_MainTexture = value; }
		}

		public void SetColor(string propertyName, Color color)
		{
			Colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			TextureOffsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return TextureOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public virtual int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}
	}

	public class Texture2D : Texture
	{
		// For placeholders made by the engine stand-in (Resources, asset bundles).
		internal Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		// Reads the size from PNG or JPEG data; the pixels are not kept. True when the data is an image.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadImageSize(data, out w, out h))
			{
				return false;
			}
			m_Width = w;
			m_Height = h;
			return true;
		}

		public void Apply()
		{
		}

		// A valid PNG of the texture's size; the stand-in keeps no pixels, so they are transparent black.
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, m_Width);
			int h = Math.Max(1, m_Height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBigEndian(ihdr, 0, (uint)w);
			WriteBigEndian(ihdr, 4, (uint)h);
			ihdr[8] = 8; // bit depth
			ihdr[9] = 6; // RGBA
			WriteChunk(png, "IHDR", ihdr);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int y = 0; y < h; y++)
				{
					z.Write(row, 0, row.Length);
				}
			}
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteBigEndian(len, 0, (uint)data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = Crc32(typeBytes, 0xFFFFFFFFu);
			crc = Crc32(data, crc) ^ 0xFFFFFFFFu;
			byte[] crcBytes = new byte[4];
			WriteBigEndian(crcBytes, 0, crc);
			s.Write(crcBytes, 0, 4);
		}

		private static uint Crc32(byte[] data, uint crc)
		{
			for (int i = 0; i < data.Length; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
				}
			}
			return crc;
		}

		private static bool ReadImageSize(byte[] data, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (data == null)
			{
				return false;
			}
			// PNG: signature, then the IHDR chunk with width and height.
			if (data.Length >= 24 && data[0] == 137 && data[1] == 80 && data[2] == 78 && data[3] == 71)
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			// JPEG: walk the segments to a start-of-frame marker.
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF)
					{
						return false;
					}
					byte marker = data[i + 1];
					int segLen = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + segLen;
				}
			}
			return false;
		}
	}

	public class Sprite : Object
	{
	}
}
