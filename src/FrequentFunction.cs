using UnityEngine;
using System;

public class FrequentFunction : MonoBehaviour
{
    public static void LookAtTarget(Transform Tf, Vector3 TargetPos)
    {
        Vector3 relative = Tf.InverseTransformPoint(TargetPos);
        // Atan2(x, y) measures from the local up axis, and rotating by -angle about z turns up
        // toward the target. A target at local (1,0) gives 90, so up turns to the right.
        float angle = Mathf.Atan2(relative.x, relative.y) * Mathf.Rad2Deg;
        Tf.Rotate(0, 0, -angle);
    }

    public static Vector2 GetRandomInsideUnitCircle()
    {
        return UnityEngine.Random.insideUnitCircle;
    }

    public static float GetRandomValue(float From, float To)
    {
        return UnityEngine.Random.Range(From, To);
    }

    public static int GetRandomValue(int From, int To)
    {
        // The int overload excludes To, while the float overload can return either bound.
        return UnityEngine.Random.Range(From, To);
    }

    //Zero to One
    public static bool RandomZeroToOne(float TmpValue)
    {
        float r = UnityEngine.Random.Range(0.0f, 1.0f);
        // A TmpValue of 1 or more is always true. A TmpValue of 0 is still true when r is exactly
        // 0.
        return r <= TmpValue ? true : false;
    }

    public static Vector3 GetAnchorPosition(Vector3 Anchor)
    {
        Vector3 R;

        // Maps a 0..1 anchor to a pixel offset from the screen centre. With a width of 1920,
        // x=0.25 gives -480.
        R.x = (Anchor.x - 0.5f) * Screen.width;
        R.y = (Anchor.y - 0.5f) * Screen.height;
        R.z = Anchor.z;

        return R;
    }

    /// <summary>
    /// Returns 32 uppercase hex characters. ASCII turns each non-ASCII character into '?', so such
    /// strings can share a hash. Null input throws.
    /// </summary>
    public static string Md5Sum(string input)
    {
        // Create a new instance of the MD5 hash algorithm.
        System.Security.Cryptography.MD5 md5Hasher = System.Security.Cryptography.MD5.Create();

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("X2"));
        }   

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
