/*
 * Edits the proxy section of the app settings JSON file. With --enable or --disable as the first
 * argument, it only sets ProxySettings.IsEnabled. With no arguments, it prompts for host, port and
 * optional credentials, then writes them into ProxySettings. When authentication is chosen, the
 * username and password are encrypted with a newly generated key, and that key is saved to a
 * separate file.
 */
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;
using dalvaLin.DCA.Domain.Commons;
using System.Text.Json.Nodes;

class Program
{
    static void Main(string[] args)
    {
        // Any other first argument exits without reading or writing anything.
        if (args.Length > 0)
        {
            if (args[0] == "--enable")
            {
                SetEnabledProxy(true);
                return;
            }
            else if (args[0] == "--disable")
            {
                SetEnabledProxy(false);
                return;

            }
            return;
        }

        Console.WriteLine("Insert proxy address:");
        var address = Console.ReadLine() ?? string.Empty;
        Console.WriteLine("Insert proxy port:");
        var port = Console.ReadLine() ?? string.Empty;
        var username = string.Empty;
        var password = string.Empty;
        Console.WriteLine("Use authentication? [y/n]");
        var usingAuthentication = Console.ReadLine() ?? String.Empty;
        var encryptionKey = string.Empty;
        // Only "y" or "Y" turns on authentication; otherwise Username and Password are written as
        // empty strings and no key file is written.
        if (!string.IsNullOrEmpty(usingAuthentication) &&
            usingAuthentication.Equals("y", StringComparison.InvariantCultureIgnoreCase))
        {
            // A new key is made on every run and encrypts both values, so the key file written
            // below must stay paired with these settings.
            encryptionKey = CriptographyHelper.GenerateNewKey();
            Console.WriteLine("Insert proxy user:");
            username = Console.ReadLine() ?? string.Empty;
            username = CriptographyHelper.Encrypt(username, encryptionKey);
            Console.WriteLine("Insert proxy password:");
            ConsoleKey key;
            // Input is read without echo: Backspace drops the last character and erases one
            // asterisk, and control keys such as Enter are never added to the password.
            do
            {
                var keyInfo = Console.ReadKey(intercept: true);
                key = keyInfo.Key;

                if (key == ConsoleKey.Backspace && password.Length > 0)
                {
                    Console.Write("\b \b");
                    password = password[0..^1];
                }
                else if (!char.IsControl(keyInfo.KeyChar))
                {
                    Console.Write("*");
                    password += keyInfo.KeyChar;
                }
            } while (key != ConsoleKey.Enter);
            Console.WriteLine("Configuration done. Please restart the services");
            password = CriptographyHelper.Encrypt(password, encryptionKey);
        }

        var contents = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));
        if (contents is null)
        {
            Console.Error.WriteLine("Config file {0} is missing", Paths.AppSettings);
            return;
        }
        // Creates the section if absent; other keys in it, such as IsEnabled, are kept, and Port
        // is stored as a string.
        contents["ProxySettings"] ??= new JsonObject();
        contents["ProxySettings"]["Host"] = address;
        contents["ProxySettings"]["Port"] = port;
        contents["ProxySettings"]["Username"] = username;
        contents["ProxySettings"]["Password"] = password;
        var newJson = contents.ToJsonString(new System.Text.Json.JsonSerializerOptions() { WriteIndented = true });
        File.WriteAllText(Paths.AppSettings, newJson);
        // save plain text encryption key
        if (!string.IsNullOrWhiteSpace(encryptionKey))
        {
            File.WriteAllText(Paths.EncryptionKeysPath, encryptionKey);
        }
    }

    /// <summary>
    /// Rewrites the whole settings file with only ProxySettings.IsEnabled changed.
    /// </summary>
    private static void SetEnabledProxy(bool enabled)
    {
        var contents = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));
        if (contents is null)
        {
            Console.Error.WriteLine("Config file {0} is missing", Paths.AppSettings);
            return;
        }
        contents["ProxySettings"] ??= new JsonObject();
        contents["ProxySettings"]["IsEnabled"] = enabled;
        var newJson = contents.ToJsonString(new System.Text.Json.JsonSerializerOptions() { WriteIndented = true });
        File.WriteAllText(Paths.AppSettings, newJson);

    }
}
