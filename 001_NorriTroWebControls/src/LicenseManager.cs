using System;
using System.Globalization;
using System.Security.Permissions;
using System.Text.RegularExpressions;

namespace NorriTro.WebControls
{
	internal class LicenseManager
	{
		/// <summary>
		/// A null or empty key returns false. The decrypted text is split on ';' into
		/// "domain,M/d/yyyy" entries, and the segment after the last ';' is never read. "*" or a
		/// suffix match on ServerName with a future expiry (local time) returns true. A malformed
		/// date throws FormatException.
		/// </summary>
		internal static bool CheckKey(string licenseKey)
		{
			if (!String.IsNullOrEmpty(licenseKey))
			{
				// Decrypt the key
				string plainText = Encryption.Decrypt(licenseKey);

				// Split list of domains
				string[] domainList = plainText.Split(';');

				// Go through each domain
				for (int i = 0; i < domainList.Length - 1; i++)
				{
					string domain = domainList[i];

					if (domain.IndexOf(",") != -1)
					{
						// Split domain and expiration
                        string[] domainAndExpiration = domain.Split(',');
						string domainName = domainAndExpiration[0];
						DateTime expiration = DateTime.ParseExact(domainAndExpiration[1], "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						
						// Check if this domain footprint needs to ge validated
						if ((domainName == "*" && expiration > DateTime.Now) 
							|| (((Helpers.ServerName.EndsWith(domainName.ToLower(CultureInfo.InvariantCulture))) 
							&& (expiration > DateTime.Now))))
						{
							return true; // Match found
						}
					}
				}
			}
			return false;
		}
    }
}
