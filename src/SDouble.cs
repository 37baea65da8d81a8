/*
 * Keeps a double only as AvoEx.AesEncryptor bytes, re-encrypting on each write and decrypting on
 * each read.
 */
using UnityEngine;

[System.Serializable]
public struct SDouble
{
    private byte[] byteValue;

    public SDouble(double Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public void set(double Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public double get()
    {
        if (byteValue == null)
        {
            set(0);
        }
        return AvoEx.AesEncryptor.DecryptDouble(byteValue);
    }

    /// <summary>
    /// Decrypts, adds, then re-encrypts, so 1.5 plus 2 stores 3.5.
    /// </summary>
    public void Add(double TmpValue)
    {
        double v = get();
        v += TmpValue;
        set(v);
    }
}
