/*
 * Keeps numbers in memory only in encrypted form. Each wrapper holds a byte array made by
 * AesEncryptor. Every write encrypts the value and every read decrypts it, so no field holds the
 * plain number. SInt, SFloat and SUInt are structs: their default value has a null array and reads
 * as 0. CSInt is a class that starts at 0. Add is a read, add and write round trip through get and
 * set.
 */
using UnityEngine;
using System.Security.Cryptography;
using AvoEx;

public class ManagerSecure : MonoBehaviour
{
	
}

[System.Serializable]
public struct SInt
{
	/// <summary>
	/// Sole storage for the value. It is null until the first set or get, which is how a
	/// default-constructed struct starts.
	/// </summary>
	byte[] byteValue;
	
	public SInt(int Value)
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}

	//--------------------------------------------
	// sets the value
	//--------------------------------------------
	public void set( int Value )
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}
	
	//--------------------------------------------
	// gets the decrypted value
	//--------------------------------------------
	public int get()
	{
		// A default SInt, such as a field never assigned, has no bytes. Encrypting 0 here makes it
		// read as 0 and keeps that for later reads on this copy.
		if(byteValue == null)
		{
			set(0);
		}
		
		return AesEncryptor.DecryptInt(byteValue);
	}
	public int Get() { return get(); }
	public void Set(int Value) { set(Value); }
	/// <summary>
	/// value and Value are read-only; writes go through set or Set.
	/// </summary>
	public int value { get { return get(); } }
	public int Value { get { return get(); } }
	
	public void Add(int TmpValue)
	{
		// Decrypts, adds in plain int arithmetic and re-encrypts, e.g. stored 10 with Add(-3)
		// stores 7. In the default unchecked context, int.MaxValue plus 1 wraps to int.MinValue.
		int TmpInt = this.get();
		TmpInt += TmpValue;
		
		this.set(TmpInt);
	}
}

[System.Serializable]
public class CSInt
{
	byte[] byteValue;
	
	/// <summary>
	/// Unlike the structs, a new CSInt holds an encrypted 0 from the start; get still guards
	/// against a null array.
	/// </summary>
	public CSInt()
	{
		set(0);
	}
	
	public CSInt(int Value)
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}

	//--------------------------------------------
	// sets the value
	//--------------------------------------------
	public void set( int Value )
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}
	
	//--------------------------------------------
	// gets the decrypted value
	//--------------------------------------------
	public int get()
	{
		if(byteValue == null)
		{
			set(0);
		}
		
		return AesEncryptor.DecryptInt(byteValue);
	}
	public int Get() { return get(); }
	public void Set(int Value) { set(Value); }
	
	public void Add(int TmpValue)
	{
		int TmpInt = this.get();
		TmpInt += TmpValue;
		
		this.set(TmpInt);
	}
}

[System.Serializable]
public struct SFloat
{
	byte[] byteValue;
	
	public SFloat(float Value)
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}

	//--------------------------------------------
	// sets the value
	//--------------------------------------------
	public void set( float Value )
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}
	
	//--------------------------------------------
	// gets the decrypted value
	//--------------------------------------------
	public float get()
	{
		if(byteValue == null)
		{
			set(0);
		}
		
		return AesEncryptor.DecryptFloat(byteValue);
	}
	public float Get() { return get(); }
	public void Set(float Value) { set(Value); }
	
	public void Add(float TmpValue)
	{
		float TmpFloat = this.get();
		TmpFloat += TmpValue;
		
		this.set(TmpFloat);
	}
}

[System.Serializable]
public struct SUInt
{
	byte[] byteValue;
	
	public SUInt(uint Value)
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}

	//--------------------------------------------
	// sets the value
	//--------------------------------------------
	public void set( uint Value )
	{
		byteValue = AesEncryptor.EncryptToByte(Value);
	}
	
	//--------------------------------------------
	// gets the decrypted value
	//--------------------------------------------
	public uint get()
	{
		if(byteValue == null)
		{
			set(0);
		}
		
		return AesEncryptor.DecryptUInt(byteValue);
	}
	public uint Get() { return get(); }
	public void Set(uint Value) { set(Value); }
	
	public void Add(uint TmpValue)
	{
		// In the default unchecked context, adding past uint.MaxValue wraps around to a small
		// value.
		uint TmpFloat = this.get();
		TmpFloat += TmpValue;
		
		this.set(TmpFloat);
	}
}
