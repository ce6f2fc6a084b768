/*
 * Stores values in PlayerPrefs under the uppercase hex MD5 of the key, with each value encrypted
 * by DESEncryption under one of two passwords. passNo 1 selects the first password and any other
 * number the second. Ints are stored as their decimal text. passNo is not part of the stored key,
 * so the same key written with both numbers keeps only the last write, and a read must use the
 * number the write used.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using System.Text;
/// Enables saving and loading encrypted data
/// Access by SecurePlayerPrefs.SetString("name", "value"); and SecurePlayerPrefs.GetString("name");


public static class SecurePlayerPrefs{

    private static string password1 = "PLACEHOLDER_PASSWORD_001";
    private static string password2 = "PLACEHOLDER_PASSWORD_002";
    
    public static void SetInt(string key, int value, int passNo=1){
        SetString (key, value.ToString(), passNo);
    }

    public static int GetInt(string key, int passNo=1){
		int temp;
		if (int.TryParse (GetString (key, passNo), out temp)) {
			return temp;
		}
		// A missing key, whose GetString is empty, or any text that does not parse yields 0.
		return 0;
    }

    public static void SetString(string key, string value, int passNo=1){
		string password;
        if(passNo==1)
		{
			password=password1; 
		}else{ 
			password=password2;
		}
		
        DESEncryption encrypter = new DESEncryption ();
        string k = GenerateMD5 (key);
        string v = encrypter.Encrypt (value, password);
                
        PlayerPrefs.SetString (k, v);        
    }

    public static string GetString(string key, int passNo=1){
		string password;
        if(passNo==1)
		{
			password=password1; 
		}else{ 
			password=password2;
		}
		
        string k = GenerateMD5 (key);
        
        // An absent key returns an empty string without decrypting.
        if (PlayerPrefs.HasKey (k)) {
            
            DESEncryption decrypter = new DESEncryption ();
            
            string key_value = PlayerPrefs.GetString (k);
            
            string actual;
            decrypter.TryDecrypt (key_value, password, out actual);
            return actual;
        } 
        
        return string.Empty;
    }
    
    public static string GetString(string key, string defaultValue, int passNo=1){
		string password;
        if(passNo==1)
		{
			password=password1; 
		}else{ 
			password=password2;
		}
        
        // Only presence decides: a present key is read through GetString above, so defaultValue is
        // returned only when the hashed key is missing.
        if (HasKey (key)) {
            
            return GetString (key, passNo);
        } else {
            return defaultValue;
        }
    }
    
    
    public static bool HasKey(string key){
        
        string k = GenerateMD5 (key);
        
        bool res = PlayerPrefs.HasKey(k);
        
        return res;
        
    }
    
    /// <summary>
    /// Generates a MD5 encoded string.
    /// </summary>
    /// <returns>The MD5 string.</returns>
    /// <param name="text">Text.</param>
    private static string GenerateMD5 (string text)
    {
        
        using MD5 md5 = MD5.Create ();
        byte[] txtArr = System.Text.Encoding.UTF8.GetBytes (text);
        byte[] hash = md5.ComputeHash (txtArr);
        StringBuilder s = new StringBuilder ();
        int i;
        // Each hash byte becomes two uppercase hex digits (10 becomes 0A), so the 16-byte MD5
        // gives a 32-character key.
        for (i = 0; i < hash.Length; i++)
        {
            s.Append (hash[i].ToString ("X2"));
        }
        return s.ToString ();
        
    }

}
