using System.IO;
using System.Security.Cryptography;
using System.Text;

internal sealed partial class AesEncryptor
{
    /// <summary>
    /// Decrypts data with a key derived from a passphrase.
    /// </summary>
    public static byte[] Decrypt(byte[] cipherBytes, string passPhrase, string saltValue, string initVector, int iterations = 12, int keySize = 256)
    {
        // The algorithm name comes from StringDecoder and is passed to PasswordDeriveBytes as the
        // hash it iterates.
        string hashAlgorithm = StringDecoder.GetCachedString181();

        byte[] saltBytes = Encoding.UTF8.GetBytes(saltValue);
        byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
        // keySize is in bits, so the default 256 asks for 256 / 8 = 32 key bytes.
        byte[] keyBytes = new PasswordDeriveBytes(passPhrase, saltBytes, hashAlgorithm, iterations).GetBytes(keySize / 8);
        // Sized to the ciphertext because the padded ciphertext is never shorter than the
        // plaintext.
        byte[] plainBytes = new byte[cipherBytes.Length];

        RijndaelManaged symmetricKey = new RijndaelManaged();
        // The IV is the UTF-8 bytes of initVector, so it must encode to exactly the block size (16
        // bytes by default), counting multibyte characters by their bytes.
        symmetricKey.Mode = CipherMode.CBC;

        using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
        using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
        {
            int count = 0, read;
            // Read may return fewer bytes than asked for, so this loops until it returns 0.
            while ((read = cryptoStream.Read(plainBytes, count, plainBytes.Length - count)) > 0)
            {
                count += read;
            }
            // Trims the buffer to the bytes actually produced, dropping the room the padding took
            // in the ciphertext.
            System.Array.Resize(ref plainBytes, count);
            memoryStream.Close();
            cryptoStream.Close();
        }

        symmetricKey.Clear();
        return plainBytes;
    }
}
