/*
 * Encodes the text as UTF-16 little-endian, which gives two bytes per character. Each byte goes to
 * EncryptData.gate.GetEncryptedByte, and the results are appended to one string.
 */
using System.Text;

public class Encrypter
{
    public static string Encrypt(string text)
    {
        StringBuilder builder = new StringBuilder();

        byte[] encryptedBytes = Encoding.Unicode.GetBytes(text);

        for (int i = 0; i < encryptedBytes.Length; i++)
            builder.Append(EncryptData.gate.GetEncryptedByte(encryptedBytes[i]));

        return builder.ToString();
    }
}
