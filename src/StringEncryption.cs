/*
 * Small string helpers: DES encryption to Base64 text, the matching decryption, and a 16-character
 * hex digest cut from the middle of an MD5 hash. Encryption and decryption both use the static
 * byte array as their initialization vector, so text round-trips only when both sides use the same
 * key and that array. Both DES methods catch every exception and return their input unchanged, so
 * a failed call still returns a string.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System;

/// <summary>
/// 字符串加密
/// </summary>
class StringEncryption
{

    private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // Only the first eight characters of the key are used; a shorter key throws and the
            // catch returns the plaintext. Non-ASCII characters encode to more than one UTF-8
            // byte, giving more than eight bytes, which DES also rejects.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; without it the output would be missing
            // that block.
            cStream.FlushFinalBlock();
            cStream.Close();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            return encryptString;
        }
    }

    /// <summary>
    /// DES解密
    /// </summary>
    /// <param name="decryptString">需解密的文本</param>
    /// <param name="decryptKey">密匙，必须八位</param>
    /// <returns>解密结果</returns>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
			// Unlike EncryptDES, the whole key is used, so it must encode to exactly eight bytes;
			// a longer key that encrypted by its first eight characters fails here, and the input
			// comes back unchanged.
			byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            cStream.Close();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
			// The catch also covers input that is not valid Base64, which returns unchanged.
			DEBUG.Log("catch",null);
            return decryptString;
        }
    }
	
	public static string  GetMd5_16(string ConvertString)
	{
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		// Taking 8 bytes from offset 4 keeps bytes 4 to 11 of the 16-byte hash as dash-separated
		// uppercase hex pairs; the next line removes the dashes, leaving 16 characters.
		// Encoding.Default depends on the platform, so non-ASCII input can hash differently on
		// different machines.
		string t2 = System.BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.Default.GetBytes(ConvertString)),4,8);
		t2=t2.Replace("-","");
		return t2;
	}

}
