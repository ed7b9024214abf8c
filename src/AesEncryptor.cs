/*
 * Three independent static helpers with no shared state and no required call order: one decrypts a
 * byte array with a Rijndael cipher using a caller-supplied key and IV, one deflate-compresses a
 * byte array, and one returns a file's contents hashed by an algorithm selected through a Priority
 * value.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

internal sealed partial class AesEncryptor
{
	public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
	{
		byte[] result = null;
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		rijndaelManaged.Mode = (CipherMode)Module.bs<int>(151359138u);
		rijndaelManaged.Padding = (PaddingMode)Module.bx<int>(986841845u);
		// Output is sized to the ciphertext length, then cut to the bytes read once padding is removed.
		result = new byte[data.Length];
		ICryptoTransform cryptoTransform = rijndaelManaged.CreateDecryptor(key, iv);
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			try
			{
				CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, (CryptoStreamMode)Module.bs<int>(991015877u));
				try
				{
					int count = Module.cb<int>(4280973542u), read;
					// A single Read may return fewer bytes than requested, so the loop keeps
					// filling the remaining space until Read returns 0, with count tracking the
					// next write offset.
					while ((read = cryptoStream.Read(result, count, result.Length - count)) > 0)
					{
						count += read;
					}
					Array.Resize(ref result, count);
					cryptoStream.Close();
					memoryStream.Close();
				}
				finally
				{
					if (cryptoStream != null)
					{
						cryptoStream.Dispose();
					}
				}
			}
			finally
			{
				if (memoryStream != null)
				{
					memoryStream.Dispose();
				}
			}
		}
		finally
		{
			if (cryptoTransform != null)
			{
				cryptoTransform.Dispose();
			}
		}
		// Clear releases the cipher object's resources once its transform has been disposed.
		rijndaelManaged.Clear();
		return result;
	}

	public static byte[] Compress(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream();
		DeflateStream deflateStream = new DeflateStream(memoryStream, (CompressionMode)Module.bu<int>(2408696832u));
		try
		{
			deflateStream.Write(data, Module.cb<int>(4280973542u), data.Length);
		}
		finally
		{
			if (deflateStream != null)
			{
				deflateStream.Dispose();
			}
		}
		// ToArray runs only after the deflate stream is disposed, because disposal writes the
		// final compressed block; MemoryStream still allows ToArray after it is closed.
		return memoryStream.ToArray();
	}

	/// <summary>
	/// Lowercase hex of the file's hash, or null when the file does not exist.
	/// </summary>
	public static string ComputeFileHash(Priority priority, string path)
	{
		HashAlgorithm algorithm;
		// An unsupported Priority throws HashException carrying the value's name before any file
		// access.
		switch (priority)
		{
		case Priority.Md5:
			algorithm = MD5.Create();
			break;
		case Priority.Sha1:
			algorithm = SHA1.Create();
			break;
		case Priority.Sha256:
			algorithm = SHA256.Create();
			break;
		default:
			throw new HashException(priority.ToString());
		}
		using (algorithm)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			using (FileStream stream = File.OpenRead(path))
			{
				StringBuilder hex = new StringBuilder();
				// Each hash byte becomes two lowercase hex digits, so 0x0A gives "0a" and a
				// SHA-256 result gives 64 characters.
				foreach (byte value in algorithm.ComputeHash(stream))
				{
					hex.Append(value.ToString("x2"));
				}
				return hex.ToString();
			}
		}
	}
}
