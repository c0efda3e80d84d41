using UnityEngine;
using System;

public partial class GUIAbout
{
	// The key code for an email and a product ("Keno", "PayPerPlay", "Subscription").
	public static string generatePassword(object email, string product)
	{
		string hash = Md5.Md5Sum((string)email + product);
		string code = string.Empty;
		for (int i = 0; i < hash.Length; i++)
		{
			code += AsciiChars[65 + (hash[i] * 7 + hash[hash.Length - 1 - i] + i) % 26];
		}
		return code;
	}
}
