/*
 * Encrypts and decrypts with DES in CBC mode using one fixed key and IV from static fields. The
 * string overloads add a hex layer, turning UTF-8 text into upper-case hex ciphertext and back,
 * while the byte overloads work on raw bytes. Each call builds its own provider, and any exception
 * is logged and becomes a null result, the same value returned for null input.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;

namespace MyGame
{
	/// <summary>
	/// 加密工具
	/// </summary>
	public class CryptUtil
	{
		/// <summary>
		/// DES needs an 8-byte key and IV, so each of these strings must encode to exactly 8 UTF-8
		/// bytes; otherwise setting Key or IV throws and every call returns null.
		/// </summary>
		private static string key = "KEY_8CHR";
		private static string iv = "IV_8CHAR";


		public CryptUtil(){}	

		public static string Decrypt(string encryptedValue)
		{
			try
			{
				if (encryptedValue == null)
					return null;

				// Null comes back both for null input and for failures such as non-hex characters
				// or bad padding, so callers cannot tell them apart.
				using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
				{

					des.Key = Encoding.UTF8.GetBytes(key);
					des.IV = Encoding.UTF8.GetBytes(iv);
					des.Mode = CipherMode.CBC;
					
					using (ICryptoTransform decryptor = des.CreateDecryptor())
					{
						byte[] encryptedTextBytes = CryptUtil.hexStringToByte(encryptedValue);
						using (MemoryStream memoryStream = new MemoryStream())
						{
							using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write))
							{
								cryptoStream.Write(encryptedTextBytes, 0, encryptedTextBytes.Length);
								// FlushFinalBlock processes the last block and strips the padding;
								// ciphertext whose length is not a multiple of 8 bytes or whose
								// padding is invalid throws here.
								cryptoStream.FlushFinalBlock();
							}
							return Encoding.UTF8.GetString(memoryStream.ToArray());
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.StackTrace);
				return null;
			}


		}

		public static byte[] Decrypt(byte[] encryptedValue)
		{
			try
			{
				if (encryptedValue == null)
					return null;
				using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
				{

					des.Key = Encoding.UTF8.GetBytes(key);
					des.IV = Encoding.UTF8.GetBytes(iv);
					des.Mode = CipherMode.CBC;
					
					using (ICryptoTransform decryptor = des.CreateDecryptor())
					{
						byte[] encryptedTextBytes = encryptedValue;
						using (MemoryStream memoryStream = new MemoryStream())
						{
							using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write))
							{
								cryptoStream.Write(encryptedTextBytes, 0, encryptedTextBytes.Length);
								cryptoStream.FlushFinalBlock();
							}
							return memoryStream.ToArray();
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.StackTrace);
				return null;
			}
			
			
		}

		public static string Encrypt(string originalValue)
		{
            try
            {
				if (originalValue == null)
					return null;

				using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
				{
					
					des.Key = Encoding.UTF8.GetBytes(key);
					des.IV = Encoding.UTF8.GetBytes(iv);
					des.Mode = CipherMode.CBC;
					
					using (ICryptoTransform encryptor = des.CreateEncryptor())
					{
						// With the default PKCS7 padding the output is the input rounded up to the
						// next multiple of 8 bytes, adding a full block when it already is one: 5
						// bytes give 8 (16 hex chars), 8 bytes give 16.
						byte[] originalTextBytes = System.Text.Encoding.UTF8.GetBytes(originalValue);
						using (MemoryStream memoryStream = new MemoryStream())
						{
							using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
							{
								cryptoStream.Write(originalTextBytes, 0, originalTextBytes.Length);
								cryptoStream.FlushFinalBlock();
							}
							// bytesToHexString yields lower case, so the result is upper-cased
							// here; hexStringToByte reads either case.
							return CryptUtil.bytesToHexString(memoryStream.ToArray()).ToUpper();
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.StackTrace);
				return null;
			}


		}

		public static byte[] Encrypt(byte[] originalValue)
		{
            try
            {
				if (originalValue == null)
					return null;
				using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
				{
					
					des.Key = Encoding.UTF8.GetBytes(key);
					des.IV = Encoding.UTF8.GetBytes(iv);
					des.Mode = CipherMode.CBC;
					
					using (ICryptoTransform encryptor = des.CreateEncryptor())
					{
						byte[] originalTextBytes = originalValue;
						using (MemoryStream memoryStream = new MemoryStream())
						{
							using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
							{
								cryptoStream.Write(originalTextBytes, 0, originalTextBytes.Length);
								cryptoStream.FlushFinalBlock();
							}
							return memoryStream.ToArray();
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.StackTrace);
				return null;
			}


		}

		private static int toByte(char c)   { 
			byte b = (byte)"0123456789ABCDEF".IndexOf(c);
			return b;
		}

		/// <summary>
		/// 将16进制字符串转换为字节数组
		/// </summary>
		public static byte[] hexStringToByte(string hex) 
		{
			// Two characters make one byte, so an odd-length string drops its last character;
			// "0AFF" gives {0x0A, 0xFF}. A non-hex pair makes Convert.ToInt32 throw.
			byte[] bytes = new byte[hex.Length/2];

			for(int i=0; i<bytes.Length; i++)
			{
				int temp = Convert.ToInt32(hex.Substring(i*2, 2), 16);
				bytes[i] = (byte)temp;
			}
			return bytes;
		}


		/// <summary>
		/// BitConverter gives "0A-FF"; removing dashes and lowering case gives "0aff".
		/// </summary>
		public static string bytesToHexString(byte[] bytes) {
			//转成16进制字符串
			return BitConverter.ToString(bytes, 0).Replace("-", string.Empty).ToLower();
		}

	}
}
