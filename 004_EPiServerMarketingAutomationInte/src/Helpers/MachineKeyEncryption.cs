/*
 * Protects and unprotects strings with ASP.NET MachineKey, using a purpose string built from the
 * provider name. Data protected for one provider therefore unprotects only under that same name.
 * Protect returns the protected UTF-8 bytes as Base64, and Unprotect reverses these steps.
 */
using System.Text;
using System.Web.Security;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class MachineKeyEncryption
    {
        const string MachineKeyPurpose = "EPiServerMAI:Provider:{0}";

        public static string Protect(string providerName, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            var rawData = Encoding.UTF8.GetBytes(data);
            var machineKeyPurpose = GetMachineKeyPurpose(providerName);

            return System.Convert.ToBase64String(MachineKey.Protect(rawData, machineKeyPurpose));
        }

        public static string Unprotect(string providerName, string encryptedData)
        {
            // Null, empty or whitespace-only input gives an empty string, matching the empty
            // result Protect returns for empty data.
            if (string.IsNullOrWhiteSpace(encryptedData))
            {
                return string.Empty;
            }

            var machineKeyPurpose = GetMachineKeyPurpose(providerName);
            var rawData = System.Convert.FromBase64String(encryptedData);
            var decryptedBytes = MachineKey.Unprotect(rawData, machineKeyPurpose);

            return Encoding.UTF8.GetString(decryptedBytes);
        }

        private static string GetMachineKeyPurpose(string providerName)
        {
            return string.Format(MachineKeyPurpose, providerName);
        }
    }
}
