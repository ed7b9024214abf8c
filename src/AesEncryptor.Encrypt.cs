/*
 * Encrypts a byte array with Rijndael through a CryptoStream writing into a memory buffer, using
 * the caller's key and IV, and returns the ciphertext.
 */
using System;
using System.IO;
using System.Security.Cryptography;

#nullable disable

internal sealed partial class AesEncryptor
{
  public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
  {
    byte[] result = null;
    RijndaelManaged rijndael = new RijndaelManaged();
    // Mode and padding come from Module helper values and must be set before CreateEncryptor,
    // since the transform takes them at creation.
    rijndael.Mode = (CipherMode) Module.bx<int>(191229953U);
    rijndael.Padding = (PaddingMode) Module.bv<int>(672158495U);
    ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv);
    try
    {
      MemoryStream stream = new MemoryStream();
      try
      {
        CryptoStream cryptoStream = new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
        try
        {
          cryptoStream.Write(data, 0, data.Length);
          // Writes the final padded block; the ciphertext tail is missing until this runs.
          cryptoStream.FlushFinalBlock();
          result = stream.ToArray();
          cryptoStream.Close();
          stream.Close();
        }
        finally
        {
          if (cryptoStream != null)
            cryptoStream.Dispose();
        }
      }
      finally
      {
        if (stream != null)
          stream.Dispose();
      }
    }
    finally
    {
      if (encryptor != null)
        encryptor.Dispose();
    }
    rijndael.Clear();
    return result;
  }
}
