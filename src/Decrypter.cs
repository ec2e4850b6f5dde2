/*
 * Turns each character back into a byte through EncryptData.gate, then decodes the bytes as UTF-16
 * little-endian text.
 */
using System.Text;
using UnityEngine;

public class Decrypter
{
    public static string Decrypt(string text)
    {
        byte[] bytes = new byte[text.Length];

        for (var i = 0; i < text.Length; i++)
        {
            bytes[i] = EncryptData.gate.GetDecryptedByte(text[i]);
        }

        return Encoding.Unicode.GetString(bytes);
    }
}
