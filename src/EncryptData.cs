/*
 * Holds a 256-entry table that maps each byte value to one character at a fixed offset.
 * GetDecryptedByte reverses the mapping by linear search. For a character outside the table it
 * logs an error and returns 0.
 */
using UnityEngine;

public class EncryptData
{
    public static readonly EncryptData gate = new EncryptData();

    char[] encryptBytes;

    private EncryptData()
    {
        encryptBytes = new char[256];
        for (int i = 0; i < encryptBytes.Length; i++)
        {
            encryptBytes[i] = (char)(0x3440 + i);
        }
    }

    public char GetEncryptedByte(byte b)
    {
        return encryptBytes[b];
    }

    public byte GetDecryptedByte(char c)
    {
        for (int i = 0; i < encryptBytes.Length; i++)
        {
            if (encryptBytes[i] == c)
            {
                return (byte)i;
            }
        }

        Debug.LogError("Encrypted Byte not found!");

        return 0;
    }
}
