/*
 * A console tool that edits the GatewaySettings section of the JSON file at Paths.AppSettings,
 * creating that section if it is absent. With --enable or --disable as the first argument it sets
 * only IsEnabled and exits; with no arguments it prompts for host and port; any other first
 * argument does nothing.
 */
using dalvaLin.DCA.Domain.Commons;
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

class Program
{
    static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            if (args[0] == "--enable")
            {
                SetEnabledGateway(true);
            } else if (args[0] == "--disable")
            {
                SetEnabledGateway(false);
            }
            return;
        }
        Console.WriteLine("Insert Gateway Connector address:");

        // End of input gives an empty string, which is stored as is without validation.
        string inputHost = Console.ReadLine() ?? string.Empty;

        Console.WriteLine("Insert Gateway Connector port:");

        string inputPort = Console.ReadLine() ?? string.Empty;

        // Parse returns null only for the literal null, which the check below catches; a missing
        // file throws from ReadAllText instead.
        var json = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));

        if (json == null)
        {
            Console.Error.WriteLine("Config file {0} is missing", Paths.AppSettings);

            return;
        }

        if (json["GatewaySettings"] == null)
        {
            json["GatewaySettings"] = new JsonObject();
        }
        json["GatewaySettings"]!["Host"] = inputHost;
        // Port is stored as a JSON string, not a number.
        json["GatewaySettings"]!["Port"] = inputPort;

        var options = new JsonSerializerOptions { WriteIndented = true };
        string newJson = json.ToJsonString(options);
        // Rewrites the whole file with indented formatting.
        File.WriteAllText(Paths.AppSettings, newJson);
    }

    private static void SetEnabledGateway(bool enabled)
    {
        var json = JsonNode.Parse(File.ReadAllText(Paths.AppSettings));

        if (json == null)
        {
            Console.Error.WriteLine("Config file {0} is missing", Paths.AppSettings);

            return;
        }

        if (json["GatewaySettings"] == null)
        {
            json["GatewaySettings"] = new JsonObject();
        }
        json["GatewaySettings"]!["IsEnabled"] = enabled;

        var options = new JsonSerializerOptions { WriteIndented = true };
        string newJson = json.ToJsonString(options);
        File.WriteAllText(Paths.AppSettings, newJson);
    }
}
