// Stand-in for the cloud API the agents talk to: an HTTP server on 127.0.0.1 that answers a GET
// with the JSON file that mirrors its path under the data folder (e.g. GET /dca-api/v1/remote-settings
// -> data/dca-api/v1/remote-settings.json; the files can be edited while it runs) and records every
// other request (POST devices, search status, ...) as one JSON line in the records file and on the
// console. In a served file, {{BaseAddress}} stands for this server's own address
// (http://127.0.0.1:<port>), so URLs handed to the agents point back here whatever the port.
// Arguments: port [data folder] [records file].
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var dataFolder = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data"));
var recordsFile = Path.GetFullPath(args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), $"cloud-stand-in-{port}", "requests.jsonl"));
Directory.CreateDirectory(Path.GetDirectoryName(recordsFile));

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"cloud stand-in on http://127.0.0.1:{port}/, data {dataFolder}, records {recordsFile}");

var baseAddress = $"http://127.0.0.1:{port}";
var recordLock = new object();
while (true)
{
    var context = await listener.GetContextAsync();
    _ = Task.Run(() => Handle(context));
}

void Handle(HttpListenerContext context)
{
    var request = context.Request;
    var path = request.Url.AbsolutePath;
    try
    {
        if (request.HttpMethod == "GET")
        {
            var file = Path.GetFullPath(Path.Combine(dataFolder, path.Trim('/') + ".json"));
            if (!file.StartsWith(dataFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} GET {path} -> 404");
                Reply(context, 404, JsonSerializer.Serialize(new { message = $"No data file for {path}" }));
                return;
            }

            Console.WriteLine($"{DateTime.Now:HH:mm:ss} GET {path} -> {Path.GetRelativePath(dataFolder, file)}");
            Reply(context, 200, File.ReadAllText(file).Replace("{{BaseAddress}}", baseAddress));
            return;
        }

        string body;
        using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            body = reader.ReadToEnd();

        JsonNode parsedBody;
        try { parsedBody = string.IsNullOrWhiteSpace(body) ? null : JsonNode.Parse(body); }
        catch (JsonException) { parsedBody = JsonValue.Create(body); }

        var record = new JsonObject
        {
            ["time"] = DateTimeOffset.Now.ToString("O"),
            ["method"] = request.HttpMethod,
            ["path"] = path,
            ["query"] = request.Url.Query,
            ["tenant"] = request.Headers["tenant"],
            ["body"] = parsedBody
        };
        var line = record.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        lock (recordLock)
        {
            File.AppendAllText(recordsFile, line + Environment.NewLine);
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {line}");
        }

        Reply(context, 200, "{}");
    }
    catch (Exception ex)
    {
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} {request.HttpMethod} {path} failed: {ex.Message}");
        try { Reply(context, 500, JsonSerializer.Serialize(new { message = ex.Message })); } catch { }
    }
}

static void Reply(HttpListenerContext context, int status, string json)
{
    var bytes = Encoding.UTF8.GetBytes(json);
    context.Response.StatusCode = status;
    context.Response.ContentType = "application/json";
    context.Response.ContentLength64 = bytes.Length;
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}
