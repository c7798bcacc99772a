// Stand-in for the engine's Texture2D: RGB pixels in memory; nothing renders, so the screen reads blank.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		int width, height;
		// RGB bytes, row 0 at the bottom as the engine counts rows.
		byte[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		// Copies the screen's rectangle to (destX, destY); nothing is drawn, so it reads black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = destY; y < destY + h && y < height; y++)
			{
				for (int x = destX; x < destX + w && x < width; x++)
				{
					if (x < 0 || y < 0)
						continue;
					int i = (y * width + x) * 3;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
				}
			}
		}

		public void Apply()
		{
		}

		// An 8-bit RGB PNG of the pixels, top row first.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0); // no filter
				raw.Write(pixels, y * width * 3, width * 3);
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				raw.Position = 0;
				raw.CopyTo(z);
			}

			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var header = new byte[13];
			PutUInt(header, 0, (uint)width);
			PutUInt(header, 4, (uint)height);
			header[8] = 8; // bits per channel
			header[9] = 2; // truecolour
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			var word = new byte[4];
			PutUInt(word, 0, (uint)data.Length);
			png.Write(word);
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			png.Write(typeBytes);
			png.Write(data);
			uint crc = Crc32(0xFFFFFFFFu, typeBytes);
			crc = Crc32(crc, data) ^ 0xFFFFFFFFu;
			PutUInt(word, 0, crc);
			png.Write(word);
		}

		static void PutUInt(byte[] buffer, int at, uint value)
		{
			buffer[at] = (byte)(value >> 24);
			buffer[at + 1] = (byte)(value >> 16);
			buffer[at + 2] = (byte)(value >> 8);
			buffer[at + 3] = (byte)value;
		}

		// The CRC-32 that PNG chunks carry (reflected polynomial 0xEDB88320).
		static uint Crc32(uint crc, byte[] data)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return crc;
		}
	}
}
