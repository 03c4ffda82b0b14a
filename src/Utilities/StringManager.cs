using System;
using System.Security.Cryptography;
using System.Text;

namespace BelveNex.Utilities.v11
{
	/// <summary>
	/// Reads the secrets that the packages store encrypted (logon user names and passwords).
	/// A stored value is Base64 of a 16-byte IV followed by the AES-256-CBC (PKCS7) ciphertext of
	/// the UTF-8 plain text, under the key below. Each encryption draws a new IV, so two stored
	/// forms of one secret differ and are compared by their plain texts.
	/// </summary>
	public static class StringManager
	{
		private static readonly byte[] Key = Convert.FromBase64String("QmVsdmVOZXhSZXZpc2lvbnNTZWNyZXRLZXkwMDAwMDA=");
		private const int IvLength = 16;

		/// <summary>
		/// The plain text of a stored value; null or empty gives an empty string.
		/// </summary>
		public static string DecryptWithMostAdvanced(string encrypted)
		{
			if (string.IsNullOrEmpty(encrypted))
			{
				return string.Empty;
			}

			byte[] data = Convert.FromBase64String(encrypted);
			byte[] iv = new byte[IvLength];
			Array.Copy(data, iv, IvLength);
			using (Aes aes = Aes.Create())
			using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, iv))
			{
				byte[] plain = decryptor.TransformFinalBlock(data, IvLength, data.Length - IvLength);
				return Encoding.UTF8.GetString(plain);
			}
		}

		/// <summary>
		/// True when both stored values hold the same plain text.
		/// </summary>
		public static bool IsSameEncryptedValues(string first, string second)
		{
			return string.Equals(DecryptWithMostAdvanced(first), DecryptWithMostAdvanced(second), StringComparison.Ordinal);
		}

		/// <summary>
		/// True when both stored values hold the same plain text. sourceId, a number each caller
		/// passes, is named in the trace when a value cannot be decrypted; such a pair counts as
		/// different, so the change is still reported. ignoreCase compares the plain texts without
		/// regard to case; secrets pass false.
		/// </summary>
		public static bool CompareDecyptedBelveNexString(string first, string second, int sourceId, bool ignoreCase)
		{
			try
			{
				return string.Equals(DecryptWithMostAdvanced(first), DecryptWithMostAdvanced(second), ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
			}
			catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
			{
				ExceptionManager.HandleException("BelveNex.Utilities.StringManager." + sourceId, ex);
				return false;
			}
		}
	}
}
