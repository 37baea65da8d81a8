/// <summary>
/// Checks signatures against an RSA public key given as base64 key data, which BouncyCastle parses
/// once in the constructor into .NET RSAParameters. Verify hashes the message's ASCII bytes with
/// SHA1 and checks the base64 signature, using a new provider on each call.
/// </summary>
public class GoogleSignatureVerify {
    private System.Security.Cryptography.RSAParameters _rsaKeyInfo;

    public GoogleSignatureVerify(string GooglePublicKey){
        // BouncyCastle
        Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters bcparameter = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)Org.BouncyCastle.Security.PublicKeyFactory.CreateKey (System.Convert.FromBase64String (GooglePublicKey));
        byte[] exponent = bcparameter.Exponent.ToByteArray ();
        byte[] modulus = bcparameter.Modulus.ToByteArray ();
        // BigInteger.ToByteArray can prefix a zero sign byte, so leading zero bytes are trimmed
        // from the modulus.
        int zeroSreip = 0;
        for (int i=0; i<modulus.Length; i++) {
            if (modulus[i] == 0)
                zeroSreip++;
            else
                break;
        }
        
        byte[] _rsaParameters = new byte[modulus.Length - zeroSreip];
        System.Array.Copy (modulus, zeroSreip, _rsaParameters, 0, modulus.Length - zeroSreip);
        
        _rsaKeyInfo = new System.Security.Cryptography.RSAParameters{
            Exponent = exponent,
            Modulus = _rsaParameters
        };
    
    }

    public bool Verify(string Message, string Signature){
        using(System.Security.Cryptography.RSACryptoServiceProvider provider 
            = new System.Security.Cryptography.RSACryptoServiceProvider()){
            provider.ImportParameters(_rsaKeyInfo);
            return provider.VerifyData(System.Text.Encoding.ASCII.GetBytes(Message),
                "SHA1",
                System.Convert.FromBase64String(Signature));
        }
        
    }
    
}
