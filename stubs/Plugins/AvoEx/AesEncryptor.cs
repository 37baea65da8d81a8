// Stand-in for AvoEx's AesEncryptor: values are held as AES-encrypted bytes (System.Security.Cryptography, CBC with a fresh IV per call) under one random key made per process.
using System;
using System.Security.Cryptography;
using System.Text;

namespace AvoEx
{
	/// <summary>
	/// Each EncryptToByte returns the 16-byte IV followed by the ciphertext, so encrypting the same
	/// value twice gives different bytes. Decrypting bytes from another process fails, because the
	/// key lives only as long as the process.
	/// </summary>
	public static class AesEncryptor
	{
		static readonly object keyLock = new object();
		static readonly Aes aes = CreateAes();

		static Aes CreateAes()
		{
			Aes created = Aes.Create();
			created.KeySize = 256;
			created.GenerateKey();
			return created;
		}

		public static byte[] EncryptToByte(int value) { return Encrypt(BitConverter.GetBytes(value)); }
		public static byte[] EncryptToByte(uint value) { return Encrypt(BitConverter.GetBytes(value)); }
		public static byte[] EncryptToByte(long value) { return Encrypt(BitConverter.GetBytes(value)); }
		public static byte[] EncryptToByte(float value) { return Encrypt(BitConverter.GetBytes(value)); }
		public static byte[] EncryptToByte(double value) { return Encrypt(BitConverter.GetBytes(value)); }
		public static byte[] EncryptToByte(bool value) { return Encrypt(BitConverter.GetBytes(value)); }

		/// <summary>
		/// A null string is stored as the empty string.
		/// </summary>
		public static byte[] EncryptToByte(string value)
		{
			return Encrypt(Encoding.UTF8.GetBytes(value ?? string.Empty));
		}

		public static int DecryptInt(byte[] data) { return BitConverter.ToInt32(Decrypt(data), 0); }
		public static uint DecryptUInt(byte[] data) { return BitConverter.ToUInt32(Decrypt(data), 0); }
		public static long DecryptLong(byte[] data) { return BitConverter.ToInt64(Decrypt(data), 0); }
		public static float DecryptFloat(byte[] data) { return BitConverter.ToSingle(Decrypt(data), 0); }
		public static double DecryptDouble(byte[] data) { return BitConverter.ToDouble(Decrypt(data), 0); }
		public static bool DecryptBool(byte[] data) { return BitConverter.ToBoolean(Decrypt(data), 0); }
		public static string DecryptString(byte[] data) { return Encoding.UTF8.GetString(Decrypt(data)); }

		static byte[] Encrypt(byte[] plain)
		{
			byte[] iv = new byte[16];
			RandomNumberGenerator.Fill(iv);
			byte[] cipher;
			lock(keyLock)
			{
				cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
			}
			byte[] result = new byte[iv.Length + cipher.Length];
			Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
			Buffer.BlockCopy(cipher, 0, result, iv.Length, cipher.Length);
			return result;
		}

		static byte[] Decrypt(byte[] data)
		{
			byte[] iv = new byte[16];
			byte[] cipher = new byte[data.Length - iv.Length];
			Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
			Buffer.BlockCopy(data, iv.Length, cipher, 0, cipher.Length);
			lock(keyLock)
			{
				return aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7);
			}
		}
	}
}
