/*
 * Writes proxy settings into the application settings JSON from command-line arguments. The host,
 * user name and password arrive Base64-encoded, the credentials are encrypted with a newly
 * generated key, and that key is saved to its own file after the settings are rewritten.
 */
using dalvaLin.DCA.Domain.Commons;
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using dalvaLin.Workstation.Infra.Communication.Proxies.Helper;

namespace dalvaLin.DCA.Infra.Helper;

public class LinuxProxyConfigHelper
{
    private static readonly Encoding _encoding = Encoding.UTF8;

    public static void Config(string[] args)
    {
        if (args.Length != 5)
        {
            Console.Error.WriteLine("Usage: torrelio-proxy-tools HOST PORT USER PASS");
            return;
        }

        // A new key is made on each run, so the encrypted credentials and the key file written
        // below belong together.
        var key = CriptographyHelper.GenerateNewKey();
        var user = CriptographyHelper.Encrypt(_encoding.GetString(Convert.FromBase64String(args[3])), key);
        var pass = CriptographyHelper.Encrypt(_encoding.GetString(Convert.FromBase64String(args[4])), key);

        var content = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));
        if (content is null)
        {
            Console.Error.WriteLine("Config file {0} is missing", Paths.AppSettings);
            return;
        }

        // Creates the section when it is absent or not an object, replacing any non-object value.
        if (content["ProxySettings"] is not JsonObject proxySettings)
            proxySettings = (JsonObject)(content["ProxySettings"] = new JsonObject());

        proxySettings["IsEnabled"] = true;
        proxySettings["Host"] = _encoding.GetString(Convert.FromBase64String(args[1]));
        // Port is stored as given, as a string, without decoding.
        proxySettings["Port"] = args[2];
        proxySettings["Username"] = user;
        proxySettings["Password"] = pass;

        var newAppSettings = content.ToJsonString(new JsonSerializerOptions { WriteIndented = true });
        File.WriteAllText(Paths.AppSettings, newAppSettings);
        File.WriteAllText(Paths.EncryptionKeysPath, key);
    }
}
