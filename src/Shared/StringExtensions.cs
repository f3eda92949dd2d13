/*
 * String helpers. Left and Right cut text to a length from either end, and GetBetween extracts the
 * text between two markers. EncryptRSA and DecryptRSA pass text through an RSA key kept in a named
 * key container, so the same name must be used for both calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Obsalin.Shared
{
    public static class StringExtensions
    {
        const string DefaultKeyContainer = "Obsalin";

        public static string Right(this string text, int length)
        {
            // Example: "abcdef".Right(2) gives "ef". A length at or above text.Length returns text
            // unchanged, and a negative length makes Substring throw.
            return text.Length <= length ? text : text.Substring(text.Length - length);
        }

        public static string Left(this string text, int length)
        {
            // Example: "abcdef".Left(2) gives "ab". A length at or above text.Length returns text
            // unchanged.
            return text.Length <= length ? text : text.Substring(0, length);
        }

        /// <summary>
        /// Example: "a[b]c".GetBetween("[", "]") gives "b". A missing start or end marker gives "".
        /// </summary>
        public static string GetBetween(this string text, string start, string end)
        {
            var from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) return "";
            // The search for end begins after start, so a start marker equal to end cannot match
            // itself.
            from += start.Length;
            var to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        public static string EncryptRSA(this string text, string key)
        {
            // The true flag selects OAEP padding, and DecryptRSA uses the same setting. The cipher
            // bytes are returned as Base64.
            using (var rsa = KeyContainer(key))
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
        }

        public static string DecryptRSA(this string text, string key)
        {
            using (var rsa = KeyContainer(key))
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), true));
        }

        static RSACryptoServiceProvider KeyContainer(string key)
        {
            var name = key == "" ? DefaultKeyContainer : key;
            // PersistKeyInCsp keeps the generated key pair in the named container. Text encrypted
            // under one name therefore decrypts later under that name, including when a form is
            // reopened.
            return new RSACryptoServiceProvider(new CspParameters { KeyContainerName = name }) { PersistKeyInCsp = true };
        }
    }
}
