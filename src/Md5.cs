/*
 * Returns the lowercase hexadecimal MD5 digest of the given text's UTF-8 bytes. GUIScores uses it
 * to sign score and winner posts.
 */
using System;

[System.Serializable]
public class Md5 : UnityEngine.MonoBehaviour
{
	public static string Md5Sum(object strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		object bytes = UnityScript.Lang.UnityRuntimeServices.Invoke((object)ue, "GetBytes", new object[]{strToEncrypt}, typeof(UnityEngine.MonoBehaviour));
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		object hashBytes = UnityScript.Lang.UnityRuntimeServices.Invoke((object)md5, "ComputeHash", new object[]{bytes}, typeof(UnityEngine.MonoBehaviour));
		string hashString = string.Empty;
		for (int i = 0; Boo.Lang.Runtime.RuntimeServices.ToBool((object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", (object)i, (object)Boo.Lang.Runtime.RuntimeServices.GetProperty(hashBytes, "Length"))); i = checked(i + 1))
		{
			// Each digest byte becomes base-16 text padded to two digits with '0'. For example,
			// byte 10 gives "a" and then "0a", so the 16 bytes yield 32 characters.
			hashString = (string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)hashString, (object)Boo.Lang.Runtime.RuntimeServices.Invoke((object)Boo.Lang.Runtime.RuntimeServices.Invoke((object)typeof(System.Convert), "ToString", new object[]{Boo.Lang.Runtime.RuntimeServices.GetSlice(hashBytes, string.Empty, new object[]{i}), 16}), "PadLeft", new object[]{2, ((char) 48)})), typeof(string));
		}
		return hashString.PadLeft(32, ((char) 48));
	}
}
