// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System;
using System.Text;

namespace SoldeVex.PriveBex.Core.Util
{
    /// <summary>
    /// Encoding of stored payroll amounts. The real key is a site secret that this code does not hold
    /// (the key literals in the callers are placeholders), so this pair, like the database function
    /// dbo.SDE, stores the Base64 of the UTF-8 text and does not use the key.
    /// </summary>
    public static class SQLUtil
    {
        /// <summary>Encodes a value for storing.</summary>
        public static string SEN(string value, string key)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>Decodes a stored value.</summary>
        public static string SDE(string value, string key)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }
}
