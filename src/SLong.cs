/*
 * Keeps a long only as AvoEx.AesEncryptor bytes; a default struct reads as zero on its first read.
 */
using UnityEngine;

[System.Serializable]
public struct SLong
{
    private byte[] byteValue;

    public SLong(long Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public void set(long Value)
    {
        byteValue = AvoEx.AesEncryptor.EncryptToByte(Value);
    }
    public long get()
    {
        if (byteValue == null)
        {
            set(0);
        }
        return AvoEx.AesEncryptor.DecryptLong(byteValue);
    }

    /// <summary>
    /// A full round trip through get and set, so 5 plus -2 stores 3.
    /// </summary>
    public void Add(long TmpValue)
    {
        long v = get();
        v += TmpValue;
        set(v);
    }
}
