using System.Text.Json;

namespace ApiServer;

/// <summary>
/// Stands in for the printers the API server prints on: each print request is appended as one
/// JSON line to a file (setting ApiServer:PrintRequests; default PrintRequests.jsonl beside the
/// database), where a run can read what was printed, with which layout, on which printer and how
/// many copies.
/// </summary>
public static class PrintRequests
{
    private static readonly Lock Gate = new();

    public record Request(DateTime At, string What, object Subject, string? Layout, string Printer, int Copies);

    public static string PathOf(IConfiguration configuration)
    {
        var settings = configuration.GetSection("ApiServer");
        var database = Path.GetFullPath(settings["Database"] ?? "ApiServer.db");
        return Path.GetFullPath(settings["PrintRequests"] ?? Path.Combine(Path.GetDirectoryName(database)!, "PrintRequests.jsonl"));
    }

    public static void Record(string path, Request request)
    {
        lock (Gate)
        {
            File.AppendAllText(path, JsonSerializer.Serialize(request) + Environment.NewLine);
        }
    }
}
