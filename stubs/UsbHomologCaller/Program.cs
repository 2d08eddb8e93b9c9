// Stand-in for the torrelio.UsbHomologLib.Caller program (the USB homolog library's command line),
// which the Linux USB agent finds next to its binary and runs:
//   --discovery                                   prints {"Printers":[{Model,Manufacturer,SerialNumber,Vid,Pid}]}
//   --collect <manufacturer> <model> <VID> <PID>  prints the printer's data (counters, supplies,
//                                                 firmware, serial), or nothing for an unknown printer
// The USB printers are read from a data file: $USBHOMOLOG_DATA, else usb-printers.json next to this
// program. Each entry holds what the printer answers: identity, USB ids and its data; the counters'
// and supplies' read time is the time of the call. Log lines go to stderr, as the real one's do.
using System.Text.Json;
using System.Text.Json.Nodes;

var dataFile = Environment.GetEnvironmentVariable("USBHOMOLOG_DATA");
if (string.IsNullOrEmpty(dataFile))
    dataFile = Path.Combine(AppContext.BaseDirectory, "usb-printers.json");

if (args.Length == 0)
{
    Console.Error.WriteLine("usage: --discovery | --collect <manufacturer> <model> <VID hex> <PID hex>");
    return 2;
}

var printers = JsonNode.Parse(File.ReadAllText(dataFile))!["Printers"]!.AsArray();
Console.Error.WriteLine($"UsbHomolog: {printers.Count} USB printer(s) in {dataFile}");

switch (args[0])
{
    case "--discovery":
        var found = new JsonArray();
        foreach (var p in printers)
        {
            found.Add(new JsonObject
            {
                ["Model"] = p!["Model"]!.GetValue<string>(),
                ["Manufacturer"] = p["Manufacturer"]!.GetValue<string>(),
                ["SerialNumber"] = p["SerialNumber"]!.GetValue<string>(),
                ["Vid"] = p["Vid"]!.GetValue<int>(),
                ["Pid"] = p["Pid"]!.GetValue<int>()
            });
        }
        Console.WriteLine(new JsonObject { ["Printers"] = found }.ToJsonString());
        return 0;

    case "--collect" when args.Length == 5:
        var vid = Convert.ToInt32(args[3], 16);
        var pid = Convert.ToInt32(args[4], 16);
        var printer = printers.FirstOrDefault(p => p!["Vid"]!.GetValue<int>() == vid && p["Pid"]!.GetValue<int>() == pid);
        // A printer the library does not know (or does not support) gives no output.
        if (printer?["Data"] is not JsonObject data)
        {
            Console.Error.WriteLine($"UsbHomolog: no supported printer {args[1]} {args[2]} {args[3]}:{args[4]}");
            return 0;
        }
        var now = JsonValue.Create(DateTime.Now);
        var result = data.DeepClone().AsObject();
        result["Manufacturer"] = printer["Manufacturer"]!.GetValue<string>();
        result["Model"] = printer["Model"]!.GetValue<string>();
        result["SerialNumber"] ??= printer["SerialNumber"]!.GetValue<string>();
        foreach (var list in new[] { "Counters", "Supplies" })
            foreach (var item in result[list]?.AsArray() ?? [])
                item!["DateTimeRead"] = now!.DeepClone();
        Console.WriteLine(result.ToJsonString());
        return 0;

    default:
        Console.Error.WriteLine($"UsbHomolog: unknown arguments: {string.Join(' ', args)}");
        return 2;
}
