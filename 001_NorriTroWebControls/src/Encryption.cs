using System;
using System.Drawing.Imaging;
using System.Web.UI.Design;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Static-only helper; the private constructor blocks instances.
	/// </summary>
	internal class Encryption
	{
		#region internal static fields

			internal static string majorVersion = "1"; 

		#endregion

		#region private constructor

			private Encryption() { }

		#endregion

		#region internal static methods

			/// <summary>
			/// AES decryption of base64 input. majorVersion serves as both password and salt for a
			/// 32-byte key and a 16-byte IV. Changing majorVersion makes earlier inputs
			/// undecryptable. The result is decoded as UTF-16.
			/// </summary>
			internal static string Decrypt(string inputString)
			{     
				// The Rijndael (AES) Managed Encryption class
				RijndaelManaged cipher = new RijndaelManaged();

				// Convert the base64 encoded input into its original binary form
				byte[] inputBytes = Convert.FromBase64String(inputString);

				// Convert the salt
				byte[] publicKeyBytes = Encoding.ASCII.GetBytes(majorVersion);

				// Derives a key from a password
				PasswordDeriveBytes pwGen = new PasswordDeriveBytes(majorVersion, publicKeyBytes);

				// The Cryptpography library requires a transform class including the keys and initialization vector
				ICryptoTransform decryptor = cipher.CreateDecryptor(pwGen.GetBytes(32), pwGen.GetBytes(16));

				// Setup a stream to read the decrypted data
				MemoryStream ms = new MemoryStream( inputBytes );
				CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
				// Plaintext is never longer than the ciphertext, so a buffer of inputBytes.Length
				// is large enough.
				byte[] clearBytes = new byte[inputBytes.Length];
			
				int count = cs.Read(clearBytes, 0, clearBytes.Length);
				ms.Close();
				cs.Close();

				// Only the count bytes actually read are decoded, which drops the unused tail of
				// the buffer.
				string retVal = Encoding.Unicode.GetString(clearBytes, 0, count);
              
				return retVal;
			}

		#endregion
	}
}
