/*
 * Computes and checks Base64 HMAC-SHA1 digests of UTF-8 strings with one shared keyed hasher.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Encryption {

	private static HMACSHA1 _hmac = new HMACSHA1(Encoding.UTF8.GetBytes("HMAC_KEY_PLACEHOLDER"));

	public static string GenerateHashString(string s) {
		byte[] hashBytes = _hmac.ComputeHash(Encoding.UTF8.GetBytes(s));
		return System.Convert.ToBase64String(hashBytes);
	}

	public static bool VerifyHash(string s, string hashString) {
		byte[] hashBytes = _hmac.ComputeHash(Encoding.UTF8.GetBytes(s));
		// FromBase64String throws on a malformed hash string instead of returning false.
		byte[] bytesFromStr = System.Convert.FromBase64String(hashString);
		if(bytesFromStr.Length != hashBytes.Length) {
			return false;
		}
		for(int i = 0; i < bytesFromStr.Length; i++) {
			if(bytesFromStr[i] != hashBytes[i]) {
				return false;
			}
		}
		return true;
	}
}
