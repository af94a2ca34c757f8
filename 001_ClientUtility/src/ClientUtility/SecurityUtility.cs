/*
 * Converts text to and from Base64 through UTF-8 bytes, so any Unicode string survives a round
 * trip.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Rad.CYVORIA.Classes4Serialize;
using Newtonsoft.Json;
using System.Net.Mime;


namespace ClientUtility
{
    /// <summary>
    /// Summary description for SecurityUtility
    /// </summary>
    public class SecurityUtility
    {


        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// FromBase64String throws FormatException on malformed input, and invalid UTF-8 sequences
        /// decode to replacement characters.
        /// </summary>
        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
    }
}
