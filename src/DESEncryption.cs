using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

/// <summary>
/// Output is base64 of the 8-byte IV followed by DES ciphertext. The 8-byte key comes from
/// Rfc2898DeriveBytes over the password, with the IV as salt.
/// </summary>
public class DESEncryption : IEncryption {

	/// <summary>
	/// Must match between encrypt and decrypt. Changing it makes existing ciphertext undecryptable.
	/// </summary>
	private const int Iterations = 1000;

	public DESEncryption () {
	}

	public string Encrypt (string plainText, string password)
	{
		if (plainText == null)
			throw new ArgumentNullException ("plainText");
		if (string.IsNullOrEmpty (password))
			throw new ArgumentNullException ("password");

		// Generate a RANDOM salt and initialization vector,
		// these aren't actually a secret but you require the same,
		// salt and IV, to do the decryption.
		var rijndael = new DESCryptoServiceProvider ();
		// A fresh random IV per call gives different output for the same input. The IV also serves
		// as the salt.
		rijndael.GenerateIV ();
		var derivedBytes = new Rfc2898DeriveBytes (password, rijndael.IV, Iterations);
		byte[] key = derivedBytes.GetBytes (8);

		using (var memoryStream = new MemoryStream()) 
		{
			// To perform the encryption, use a CryptoStream wrapped around the
			// memory stream.
			using (var cryptoStream = new CryptoStream (memoryStream, 
				rijndael.CreateEncryptor (key, rijndael.IV), 
				                           CryptoStreamMode.Write)) {

				// write the IV out first.
				memoryStream.Write (rijndael.IV, 0, rijndael.IV.Length);

				//write our data.
				var bytesToEncrypt = Encoding.UTF8.GetBytes (plainText);
				cryptoStream.Write (bytesToEncrypt, 0, bytesToEncrypt.Length);
				// Writes the final padded block. It must run before ToArray or the last block is
				// missing.
				cryptoStream.FlushFinalBlock ();

				return Convert.ToBase64String (memoryStream.ToArray());
			}
		}

	}
	
	public bool TryDecrypt (string cipherText, string password, out string plainText)
	{
		if (string.IsNullOrEmpty (cipherText) || string.IsNullOrEmpty (password))
		{
			plainText = string.Empty;
			return false;
		}

		// Bad base64 or any decryption error returns false with empty text instead of throwing.
		try
		{
			// Convert the text to bytes.
			byte[] data = Convert.FromBase64String (cipherText);
			
			//map input stream to memory stream to you can use as stream for cryptostream...
			using (var memoryStream = new MemoryStream (data))
			{
				var rijndael = new DESCryptoServiceProvider ();

				//read initialisation vector, our data is the rest of the data in the stream...
				byte[] initialisationVector = new byte[8]; 
				// The leading 8 bytes are the IV written by Encrypt. The rest of the stream is
				// ciphertext.
				memoryStream.Read (initialisationVector, 0, initialisationVector.Length);

				//setup password
				var derivedBytes = new Rfc2898DeriveBytes (password, initialisationVector, Iterations);
				byte[] key = derivedBytes.GetBytes (8); 

				using (var cryptoStream = new CryptoStream (memoryStream, 
					rijndael.CreateDecryptor ( key, initialisationVector), 
				                                                 CryptoStreamMode.Read))
				{
					// StreamReader defaults to UTF-8, matching the encoding Encrypt uses.
					using (StreamReader streamReader = new StreamReader (cryptoStream))
					{
						//Do the decrypting in one step
						plainText = streamReader.ReadToEnd();
						return true;
					}
				}
			}
		}
		catch (Exception e) 
		{
			Console.WriteLine (e);
			plainText = string.Empty;
			return false;
		}
	}
}
