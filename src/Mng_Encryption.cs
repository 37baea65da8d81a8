// The project's own encoder of server requests and local saves (missing from the tree): GetHash turns key/value pairs into one text, GetDecodeData reads the "data" pair back.
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using Procurios.Public;

/// <summary>
/// A text is Base64( IV(16) + AES-CBC(JSON object of the pairs) + HMAC-SHA256(IV + cipher) ).
/// Server requests (GetHash(set), the `pak` field) use the key from CV.SecretKey, which the game
/// server shares; local saves (GetHash(set, false)) use the key from CV_Encryption.SecretKey.
/// A text that is damaged, or made with the other key, fails the hash check and reads as "error".
/// Values are kept as given, so the '=' marker (CV.ReplaceKey) inside them goes through unchanged.
/// </summary>
public class Mng_Encryption : MonoBehaviour {

	private static Mng_Encryption s_Instance = null;
	public static Mng_Encryption instance
	{
		get
		{
			if( s_Instance == null )
			{
				s_Instance = FindObjectOfType(typeof(Mng_Encryption)) as Mng_Encryption;
				if( s_Instance == null )
				{
					GameObject obj = new GameObject("Mng_Encryption");
					s_Instance = obj.AddComponent(typeof(Mng_Encryption)) as Mng_Encryption;
				}
			}
			return s_Instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	const int SizeIV = 16;
	const int SizeHash = 32;

	// The `pak` field of a server request.
	public string GetHash(PostDataSet[] set)
	{
		return GetHash(set, true);
	}

	// ForServer false: a local save text (GameData.GetEncrytString).
	public string GetHash(PostDataSet[] set, bool ForServer)
	{
		Hashtable ht = new Hashtable();
		if( set != null )
		{
			for( int i = 0; i < set.Length; i++ )
			{
				if( set[i] == null || set[i].Key == null ) continue;
				ht[set[i].Key] = set[i].Value != null ? set[i].Value : string.Empty;
			}
		}
		return Encode(JSON.JsonEncode(ht), GetSecret(ForServer));
	}

	// The "data" value of a local save text; empty for an empty text (nothing stored: the gift stores GT and GC then
	// start empty); "error" when the text can't be read.
	public string GetDecodeData(string text)
	{
		if( string.IsNullOrEmpty(text) ) return string.Empty;
		Hashtable ht = Decode(text, GetSecret(false));
		if( ht == null || ht["data"] == null ) return "error";
		return ht["data"].ToString();
	}

	// Every pair of a server request text (the `pak` field), for the game server; null when the
	// text can't be read.
	public Hashtable GetDecodeDataSet(string text)
	{
		return Decode(text, GetSecret(true));
	}

	static string GetSecret(bool ForServer)
	{
		return ForServer ? CV.SecretKey : CV_Encryption.SecretKey;
	}

	static byte[] GetKey(string secret, string purpose)
	{
		string TmpKey = string.Concat(secret, ":", CV.EncryptionKey.ToString(), ":", CV.EncryptionByteSize.ToString(), ":", CV.EncryptionBitInterval.ToString(), ":", purpose);
		using( SHA256 sha = SHA256.Create() )
		{
			return sha.ComputeHash(Encoding.UTF8.GetBytes(TmpKey));
		}
	}

	static string Encode(string plainText, string secret)
	{
		byte[] plain = Encoding.UTF8.GetBytes(plainText != null ? plainText : string.Empty);
		byte[] iv;
		byte[] cipher;
		using( Aes aes = Aes.Create() )
		{
			aes.Key = GetKey(secret, "aes");
			aes.GenerateIV();
			iv = aes.IV;
			using( ICryptoTransform enc = aes.CreateEncryptor() )
			{
				cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
			}
		}

		byte[] output = new byte[SizeIV + cipher.Length + SizeHash];
		Buffer.BlockCopy(iv, 0, output, 0, SizeIV);
		Buffer.BlockCopy(cipher, 0, output, SizeIV, cipher.Length);
		using( HMACSHA256 hmac = new HMACSHA256(GetKey(secret, "hash")) )
		{
			byte[] hash = hmac.ComputeHash(output, 0, SizeIV + cipher.Length);
			Buffer.BlockCopy(hash, 0, output, SizeIV + cipher.Length, SizeHash);
		}
		return Convert.ToBase64String(output);
	}

	static Hashtable Decode(string text, string secret)
	{
		try
		{
			if( string.IsNullOrEmpty(text) ) return null;
			byte[] input = Convert.FromBase64String(text);
			int CipherLength = input.Length - SizeIV - SizeHash;
			if( CipherLength <= 0 || CipherLength % 16 != 0 ) return null;

			using( HMACSHA256 hmac = new HMACSHA256(GetKey(secret, "hash")) )
			{
				byte[] hash = hmac.ComputeHash(input, 0, SizeIV + CipherLength);
				int diff = 0;
				for( int i = 0; i < SizeHash; i++ ) diff |= hash[i] ^ input[SizeIV + CipherLength + i];
				if( diff != 0 ) return null;
			}

			byte[] iv = new byte[SizeIV];
			Buffer.BlockCopy(input, 0, iv, 0, SizeIV);
			byte[] plain;
			using( Aes aes = Aes.Create() )
			{
				aes.Key = GetKey(secret, "aes");
				aes.IV = iv;
				using( ICryptoTransform dec = aes.CreateDecryptor() )
				{
					plain = dec.TransformFinalBlock(input, SizeIV, CipherLength);
				}
			}
			return JSON.JsonDecode(Encoding.UTF8.GetString(plain)) as Hashtable;
		}
		catch
		{
			return null;
		}
	}
}
