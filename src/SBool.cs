/*
 * Keeps a bool only as AvoEx.AesEncryptor bytes, encrypting on each write and decrypting on each
 * read.
 */
using UnityEngine;

[System.Serializable]
public struct SBool
{
    private byte[] byteValue;

    public SBool(bool Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public void set(bool Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public bool get()
    {
        // A default struct has null bytes, so the first read yields false.
        if (byteValue == null)
        {
            set(false);
        }
        return AvoEx.AesEncryptor.DecryptBool(byteValue);
    }
    public bool Get() { return get(); }
    public void Set(bool Value) { set(Value); }
}
