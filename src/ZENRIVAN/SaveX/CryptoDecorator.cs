/*
 * Wraps another IPlayerPrefs store so keys are saved under their base64 SHA-1 hash and values as
 * encrypted text. Every typed setter converts its value to a string and goes through SetString.
 * SetString can first scramble each character with an add and an XOR derived from the hashed key,
 * then encrypts with Rijndael. The password comes from the hashed key plus the instance secret.
 * GetString reverses these steps, and the typed getters parse the result, falling back to the
 * default. Helper derives and caches one cipher per password.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Linq;
using UnityEngine;

using PlayerPrefsInterface = ZENRIVAN.SaveX.IPlayerPrefs;
using Rijndael = System.Security.Cryptography.RijndaelManaged;

using ZENRIVAN.SaveX;

namespace ZENRIVAN.SaveX
{
	/// <summary>
	/// This overrides the standard PS_SaveX global functionality to include
	/// encryption on top of the regular key handling.
	/// </summary>
	public class CryptoDecorator : AbstractSaveXDecorator
	{
		#region constructors
		
		/// <summary>
		/// Uses a built-in secret and turns on the character scramble. Values can only be read back
		/// with the same secret and the same scramble setting.
		/// </summary>
		public CryptoDecorator(PlayerPrefsInterface input)
			: this(input, "!?@(){}[]=~$%&#*-+.,_", true) { }
		
		#endregion
		
		#region constants
		
		/// <summary>
		/// Shared by all instances and created on the first hash.
		/// </summary>
		static SHA1Managed sha1;
		
		readonly string key;
		readonly bool useXor;
		
		#endregion
		
		/// <summary>
		/// Maps each plain key to its hash so repeated access skips hashing. Password strings from
		/// encryptionPW are cached here too.
		/// </summary>
		private readonly Dictionary<string, string> keyLookUp = new Dictionary<string, string>();
		
		#region contructor
		
		public CryptoDecorator(PlayerPrefsInterface input, string key, bool xor)
			: base(input)
		{
			this.key = key;
			this.useXor = xor;
		}
		
		#endregion
		
		#region crypted global functionality
		
		public static string Sha1Hash(string stringToHash)
		{
			if(sha1 == null)
			{
				sha1 = new SHA1Managed();
			}
			
			// SHA-1 gives 20 bytes, so every key becomes a 28-character base64 string whatever its
			// length.
			return Convert.ToBase64String(sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(stringToHash)));
		}
		
		string cryptedKey(string key)
		{
			if (!keyLookUp.TryGetValue(key, out var crypted))
			{
				crypted = Sha1Hash(key);
				keyLookUp.Add(key, crypted);
			}

			return crypted;
		}

		#endregion


		public override bool HasKey(string key)
		{
			return input.HasKey(cryptedKey(key));
		}

		public override void DeleteKey(string key)
		{
			input.DeleteKey(cryptedKey(key));
		}

		public override void DeleteAll()
		{
			input.DeleteAll();
		}

		public override void Save()
		{
			input.Save();
		}

		public override void SetInt(string key, int val)
		{
			SetString(key, val.ToString());
		}

		public override void SetLong(string key, long val)
		{
			SetString(key, val.ToString());
		}
		
		public override void SetString(string key, string val)
		{
			string crKey = cryptedKey(key);

			string crVal = val;
			
			if(useXor)
			{
				// Both operands depend only on the hashed key, so GetString can recompute them
				// without extra stored data.
				int x = computeXorOperand(crKey);
				int p = computePlusOperand(x);
				
				string newVal = string.Empty;
				foreach(char c in crVal)
				{
					// Each character is shifted by p and then XORed with x, and the char cast
					// keeps the low 16 bits. GetString undoes this with (x ^ c) - p, which works
					// modulo 2^16.
					char element = (char)((c + p) ^ x);
					newVal += element;
				}
				crVal = newVal;
			}
			
			// Each key gets its own password and therefore its own cached cipher.
			crVal = Helper.EncryptString(crVal, encryptionPW(crKey));
			input.SetString(crKey, crVal);
		}
		
		private string encryptionPW(string key)
		{
			// The argument is already the hashed key, so the password is the hash of the hashed
			// key joined with the secret.
			return cryptedKey(key + this.key);
		}

		private static int computeXorOperand(string cryptedKey)
		{
			// Adds all characters and then the first one again. For example, "AB" gives 65 + 66 +
			// 65 = 196.
			return cryptedKey.Sum(c => (int) c) + cryptedKey[0];
		}

		private static int computePlusOperand(int xor)
		{
			// Keeps the bits that are set in both xor and xor shifted left by one. For example,
			// 196 AND 392 gives 128.
			return (xor & (xor << 1));
		}

		public override void SetFloat(string key, float val)
		{
			SetString(key, val.ToString());
		}

		public override int GetInt(string key, int defaultValue = 0)
		{
			// The default is passed as a string, so a missing key parses back to it. Text that
			// fails to parse also returns the default.
			return Int32.TryParse(GetString(key, defaultValue.ToString()), out int res)
				? res : defaultValue;
		}

		public override long GetLong(string key, long defaultValue = 0L)
		{
			return Int64.TryParse(GetString(key, defaultValue.ToString()), out long res)
				? res : defaultValue;
		}
		
		public override string GetString(string key, string defaultValue = "")
		{
			// Missing keys return the default at once and skip decryption.
			if(HasKey(key) == false)
			{
				return defaultValue;
			}
			
			string crKey = cryptedKey(key);
			
			string val = Helper.DecryptString(input.GetString(crKey, defaultValue), encryptionPW(crKey));
			if(useXor == false)
			{
				return val;
			}
 
			int x = computeXorOperand(crKey);
			int p = computePlusOperand(x);
			
			val = string.Empty;
			// Decrypts the stored value again and undoes the scramble one character at a time.
			foreach(char c in Helper.DecryptString(input.GetString(crKey, defaultValue), encryptionPW(crKey)))
			{
				char element = (char)((x ^ c) - p);
				val += element;
			}
			
			return val;
		}

		public override float GetFloat(string key, float defaultValue = 0f)
		{
			return float.TryParse(GetString(key, defaultValue.ToString()), out float res)
				? res : defaultValue;
		}
	}
	public static class Helper
	{
		/// <summary>
		/// Closing the CryptoStream flushes the final padded block into the memory stream, so it
		/// must happen before ToArray.
		/// </summary>
		private static byte[] EncryptString(System.Byte[] clearText, SymmetricAlgorithm alg)
		{
			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
			cs.Write(clearText, 0, clearText.Length);
			cs.Close();
			return ms.ToArray();
		}

		public static string EncryptString(string clearText, string Password)
		{
			SymmetricAlgorithm rijndael = getRijndaelForKey(Password);
			// The text is encoded as UTF-16 and the cipher bytes as base64 so the result fits a
			// string store. DecryptString mirrors both steps.
			return Convert.ToBase64String(EncryptString(new System.Text.UnicodeEncoding().GetBytes(clearText), rijndael));
		}

		private static byte[] DecryptString(System.Byte[] cipherData, SymmetricAlgorithm alg)
		{

			MemoryStream ms = new MemoryStream();
			CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

			cs.Write(cipherData, 0, cipherData.Length);
			cs.Close();
			return ms.ToArray();
		}

		public static string DecryptString(string cipherText, string Password)
		{
			SymmetricAlgorithm rijndael= getRijndaelForKey(Password);
			// Text that is not valid base64 throws a FormatException here.
			byte[] cipherBytes = Convert.FromBase64String(cipherText);
			byte[] bytes = DecryptString(cipherBytes, rijndael);
			return new System.Text.UnicodeEncoding().GetString(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Holds one cipher per password, created on first use and kept for as long as the process
		/// runs.
		/// </summary>
		static Dictionary<string,SymmetricAlgorithm> rijndaelDict;

		private static SymmetricAlgorithm getRijndaelForKey(string key)
		{
			if (rijndaelDict == null)
			{
				rijndaelDict = new Dictionary<string, SymmetricAlgorithm>();
			}
			if (rijndaelDict.TryGetValue(key, out var sa) == false)
			{
				// Key and IV are derived with PBKDF2 from the password and a fixed salt. The same
				// password therefore always yields the same cipher, and stored values stay
				// readable across runs.
				var AES = new Rfc2898DeriveBytes(key, System.Text.Encoding.ASCII.GetBytes("<SALT_PLACEHOLDER>"));
				sa = Rijndael.Create();
				// Successive GetBytes calls continue the derived stream: the first 32 bytes form a
				// 256-bit key and the next 16 bytes the 128-bit IV.
				sa.Key = AES.GetBytes(32);
				sa.IV = AES.GetBytes(16);
				rijndaelDict.Add(key, sa);
			}
			return sa;
		}
	}
}

namespace ZENRIVAN.SaveX
{
	/// <summary>
	/// Playerprefs replacement to allow storing
	/// information in any format the developers intended.
	/// </summary>
	public abstract class AbstractSaveXDecorator : PlayerPrefsInterface
	{
		#region input objects for decorator
		
		/// <summary>
		/// This is the wrapped store that calls are forwarded to. Because decorators implement the
		/// same interface, they can wrap one another.
		/// </summary>
		protected PlayerPrefsInterface input { get; private set; }
		
		#endregion

		#region contructors
		
		public AbstractSaveXDecorator(PlayerPrefsInterface input)
		{
			this.input = input;
		}
		
		#endregion
		
		#region general functionality

		public abstract void SetLong(string key, long val);


		public abstract void SetInt(string key, int val);
		public abstract void SetString(string key, string val);
		public abstract void SetFloat(string key, float val);

		public abstract int GetInt(string key, int defaultValue = 0);
		public abstract long GetLong(string key, long defaultValue = 0L);
		public abstract string GetString(string key, string defaultValue = "");
		public abstract float GetFloat(string key, float defaultValue = 0);
		public abstract bool HasKey(string key);
		/// <summary>
		/// Deletes key.
		/// </summary>
		public abstract void DeleteKey(string key);
		public abstract void DeleteAll();
		public abstract void Save();

		#endregion
	}
}
