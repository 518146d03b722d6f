/// <summary>
/// Encrypts text with a password; TryDecrypt gives false for text it cannot decrypt.
/// </summary>
public interface IEncryption
{
	string Encrypt(string plainText, string password);
	bool TryDecrypt(string cipherText, string password, out string plainText);
}
