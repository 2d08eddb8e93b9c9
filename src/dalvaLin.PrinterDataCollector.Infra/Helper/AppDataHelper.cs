/*
 * Supplies the encryption key. When DOTNET_ENVIRONMENT is exactly "Development", the built-in
 * DefaultKey is returned. Otherwise the key is the text of the file at Paths.EncryptionKeysPath.
 */
using dalvaLin.PrinterDataCollector.Domain.Commons;
using System;
using System.IO;

namespace dalvaLin.PrinterDataCollector.Infra.Helper
{
    public class AppDataHelper
    {
        private const string DefaultKey = "<development-encryption-key>";

        /// <summary>
        /// To Get Encryption Key
        /// </summary>
        public static string GetAppDatakey()
        {
            // If reading the file throws, this stays empty and is returned, because the catch
            // discards the exception.
            var key = string.Empty;
            try
            {
                var environment = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");
                if (environment!=null && environment.Equals("Development"))
                {
                    return DefaultKey;
                }

                key = File.ReadAllText(Paths.EncryptionKeysPath);
            }
            catch { }
            return key;
        }
    }
}
