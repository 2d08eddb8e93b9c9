/*
 * Returns the key text: a fixed constant when DOTNET_ENVIRONMENT is "Development", otherwise the
 * whole contents of the file at Paths.EncryptionKeysPath.
 */
namespace dalvaLin.Workstation.Infra.Communication.Proxies.Helper
{
    using dalvaLin.Workstation.Domain.Commons;
    using System;
    using System.IO;

    public class AppDataHelper
    {
        private const string DefaultKey = "<development-encryption-key>";

        public static string GetAppDatakey()
        {
            string encodedKey = string.Empty;

            try
            {
                string? dotNetEnvironment = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");

                // The comparison is ordinal and case-sensitive, so a value such as "development"
                // falls through to the file read.
                if (dotNetEnvironment != null && dotNetEnvironment.Equals("Development"))
                {
                    return DefaultKey;
                }

                encodedKey = File.ReadAllText(Paths.EncryptionKeysPath);
            }
            catch
            {
            }

            // Stays an empty string when reading the file throws.
            return encodedKey;
        }
    }
}
