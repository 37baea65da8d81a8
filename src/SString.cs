/*
 * Keeps a string only as AvoEx.AesEncryptor bytes; a default struct reads as empty, and Get/Set
 * forward to get/set.
 */
using UnityEngine;

[System.Serializable]
public struct SString
{
    private byte[] byteValue;

    public SString(string Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public void set(string Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public string get()
    {
        if (byteValue == null)
        {
            set(string.Empty);
        }
        return AvoEx.AesEncryptor.DecryptString(byteValue);
    }
    public string Get() { return get(); }
    public void Set(string Value) { set(Value); }

    /// <summary>
    /// Appends by decrypting, concatenating and re-encrypting the whole string, so "ab" plus "c"
    /// stores "abc".
    /// </summary>
    public void Add(string TmpValue)
    {
        string v = get();
        v += TmpValue;
        set(v);
    }
}
