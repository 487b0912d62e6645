/*
 * Hashes the text's ASCII bytes with MD5 and returns the 16-byte digest as 32 lowercase hex
 * characters; any non-ASCII character becomes '?' before hashing.
 */
using System.Text;
using System.Security.Cryptography;

namespace CryptoLib
{
    public static class Encryptor
    {
        public static string MD5Hash(string text)
        {

            MD5 md5;
            md5 = new MD5CryptoServiceProvider();
            md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));

            byte[] result = md5.Hash;

            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // x2 keeps the leading zero, so byte 10 gives 0a.
                strBuilder.Append(result[i].ToString("x2"));
            }

            return strBuilder.ToString();
        }
    }
}
