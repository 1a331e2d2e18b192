/*
 * Reversibly scrambles strings. Encrypt URL-escapes the text, XORs each character with a repeating
 * key, and Base64-encodes the ASCII bytes. Decrypt runs the same steps in reverse. XOR with the
 * same key undoes itself, so XorString serves both directions.
 */
using System;
using System.Text;
using UnityEngine;

namespace Welnevan.Controller.Utils {
	public static class XorCipher {

		private const string xcorKey = "xyz";

		public static string Encrypt(string input) {
			// Null or empty input yields null rather than an empty string.
			if (string.IsNullOrEmpty(input))
				return null;
			// URL-escaping first limits the text to ASCII. XOR with an ASCII key then stays below
			// 128, so the ASCII byte conversion loses nothing.
			return ConvertToBase64(XorString(WWW.EscapeURL(input)));
		}
		
		public static string Decrypt(string input) {
			var rawXor = "";
			try {
				rawXor = ConvertToRawXor(input);
			}
			catch (FormatException) {
				// Input that is not valid Base64 yields null.
				return null;
			}
			
			return WWW.UnEscapeURL(XorString(rawXor));
		}

		private static string XorString(string input) {
			
			var chArr = new StringBuilder();

			for (int i = 0; i < input.Length; i++) {
				// The key repeats. For example, character index 4 uses key character 4 % length.
				chArr.Append((char) (input[i] ^ xcorKey[i % xcorKey.Length]));
			}

			return chArr.ToString();
		}

		private static string ConvertToBase64(string rawXor) {
			return Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(rawXor));
		}

		private static string ConvertToRawXor(string base64) {
			var data = Convert.FromBase64String(base64);
			return System.Text.Encoding.ASCII.GetString(data);
		}
	}
}
