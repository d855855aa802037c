/*
 * Encrypts and decrypts strings with one shared Rijndael instance set to a 256-bit key, a 256-bit
 * block, CBC mode and zero padding, and passes ciphertext around as Base64 text. It also offers
 * SHA-1 hex hashing and plain UTF-8 Base64 conversion. EncryptRJ256 and DecryptRJ256 take their
 * key and IV from the static szKey and szIv, so SetKey and SetIv must run first. The FromKey
 * variants take the key and IV as arguments instead. Each encrypt and decrypt method catches every
 * exception and returns null, so callers must check for null.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using System.IO;

public class Crypt {

    /// <summary>
    /// Read as UTF-8 bytes on every call. If this is still null when a method without FromKey runs,
    /// GetBytes throws and that method returns null.
    /// </summary>
    public static string szKey = null;
    /// <summary>
    /// Its UTF-8 bytes must be 32 long to match the 256-bit block size. Any other length makes
    /// creating the transform throw, which the callers turn into a null result.
    /// </summary>
    public static string szIv = null;

    /// <summary>
    /// Every call passes its own key and IV to CreateEncryptor or CreateDecryptor, so this instance
    /// mainly supplies the settings made in the static constructor.
    /// </summary>
    static RijndaelManaged myRijndael = new RijndaelManaged();

    static public void SetKey(string key) { szKey = key; }
    static public void SetIv(string iv) { szIv = iv; }

    static Crypt()
    {
        // Zero padding fills the last block with 0x00 bytes, so the ciphertext length is a
        // multiple of 32 bytes. For example, 10 plaintext bytes become one 32-byte block, which
        // Base64 renders as 44 characters.
        myRijndael.Padding   = PaddingMode.Zeros;
        myRijndael.Mode      = CipherMode.CBC; // CBC.
        myRijndael.KeySize   = 256; // 256bit.
        myRijndael.BlockSize = 256;
    }

    static public string DecryptRJ256(string prm_text_to_decrypt)
    {
        try
        {
            string sEncryptedString = prm_text_to_decrypt;
            var key = System.Text.Encoding.UTF8.GetBytes(szKey);
            var iv  = System.Text.Encoding.UTF8.GetBytes(szIv);
            var decryptor = myRijndael.CreateDecryptor(key, iv);
            var enBytes = System.Convert.FromBase64String(sEncryptedString);
            // Plaintext is never longer than its ciphertext, so a buffer of the ciphertext's
            // length is large enough. Any bytes the read leaves unfilled stay zero.
            var plainBytes = new Byte[enBytes.Length];

            var ms_d = new MemoryStream(enBytes);
            var cs_d = new CryptoStream(ms_d, decryptor, CryptoStreamMode.Read);
            cs_d.Read(plainBytes, 0, plainBytes.Length);
            ms_d.Close();
            cs_d.Close();

            // Removing every NUL character drops both the zero padding and the unused buffer tail.
            // It also removes any NUL that was part of the original text.
            return System.Text.Encoding.UTF8.GetString(plainBytes).Replace("\0", string.Empty);
        }
        catch (System.Exception ex)
        {
            // Only this method logs the exception message before falling through to return null.
            Debug.Log(ex.Message);
        }
        return null;
    }

    static public string EncryptRJ256(string prm_text_to_encrypt)
    {
        try
        {
            string sToEncrypt = prm_text_to_encrypt;
            var key = System.Text.Encoding.UTF8.GetBytes(szKey);
            var iv = System.Text.Encoding.UTF8.GetBytes(szIv);

            var encryptor = myRijndael.CreateEncryptor(key, iv);
            var ms_e = new MemoryStream();
            var cs_e = new CryptoStream(ms_e, encryptor, CryptoStreamMode.Write);
            var originalBytes = System.Text.Encoding.UTF8.GetBytes(sToEncrypt);
            cs_e.Write(originalBytes, 0, originalBytes.Length);
            // FlushFinalBlock pads and writes the last partial block, and ToArray runs after it so
            // the output holds the whole ciphertext.
            cs_e.FlushFinalBlock();
            var encryptBytes = ms_e.ToArray();

            ms_e.Close();
            cs_e.Close();

                return System.Convert.ToBase64String(encryptBytes);
        }
        catch(System.Exception)
        {
        }
        return null;
    }
    
    /// <summary>
    /// Works like EncryptRJ256 but takes the key and IV per call, leaving szKey and szIv untouched.
    /// </summary>
    static public string EncryptRJ256FromKey(string prm_text_to_encrypt, 
        string file_key,
        string file_iv)
    {
        try
        {
            string sToEncrypt = prm_text_to_encrypt;
            var key = System.Text.Encoding.UTF8.GetBytes(file_key);
            var iv = System.Text.Encoding.UTF8.GetBytes(file_iv);

            var encryptor = myRijndael.CreateEncryptor(key, iv);
            var ms_e = new MemoryStream();
            var cs_e = new CryptoStream(ms_e, encryptor, CryptoStreamMode.Write);
            var originalBytes = System.Text.Encoding.UTF8.GetBytes(sToEncrypt);
            cs_e.Write(originalBytes, 0, originalBytes.Length);
            cs_e.FlushFinalBlock();

            var encryptBytes = ms_e.ToArray();

            ms_e.Close();
            cs_e.Close();

            return System.Convert.ToBase64String(encryptBytes);
        }
        catch (System.Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// Decrypt counterpart of EncryptRJ256FromKey. It needs the same key and IV strings that were
    /// used to encrypt.
    /// </summary>
    static public string DecryptRJ256FromKey(string prm_text_to_decrypt,
        string file_key,
        string file_iv)
    {
        try
        {
            string sEncryptedString = prm_text_to_decrypt;
            var key = System.Text.Encoding.UTF8.GetBytes(file_key);
            var iv = System.Text.Encoding.UTF8.GetBytes(file_iv);
            var decryptor = myRijndael.CreateDecryptor(key, iv);
            var enBytes = System.Convert.FromBase64String(sEncryptedString);
            var plainBytes = new Byte[enBytes.Length];

            var ms_d = new MemoryStream(enBytes);
            var cs_d = new CryptoStream(ms_d, decryptor, CryptoStreamMode.Read);
            cs_d.Read(plainBytes, 0, plainBytes.Length);
            ms_d.Close();
            cs_d.Close();

            return System.Text.Encoding.UTF8.GetString(plainBytes).Replace("\0", string.Empty);
        }
        catch (System.Exception)
        {
        }
        return null;
    }

    static public string SHA1_HASH(string str)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        byte[] byteString = encoding.GetBytes(str);

        SHA1 sha1 = new SHA1CryptoServiceProvider();
        byte[] hashString = sha1.ComputeHash(byteString);

        System.Text.StringBuilder sbString = new System.Text.StringBuilder();
        // Formats each of SHA-1's 20 bytes as two lowercase hex digits, which gives a 40-character
        // string. For example, byte 0x0A becomes "0a".
        for(int i = 0; i < hashString.Length; ++i)
            sbString.Append(hashString[i].ToString("x2"));

        return (sbString.ToString());
    }

    /// <summary>
    /// Plain Base64 of the UTF-8 bytes with no encryption, so "abc" becomes "YWJj". DecodeFrom64
    /// reverses it and throws on input that is not valid Base64.
    /// </summary>
    static public string EncodeTo64(string toEncode)
    {
        byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
        string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
        return returnValue;
    }

    static public string DecodeFrom64(string encodedData)
    {
        byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
        string returnValue = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
        return returnValue;
    }
}
