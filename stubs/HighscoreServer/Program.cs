// HighscoreServer: a plain local stand-in for the game's own highscore web server (the address fixed in Highscore.cs),
// for running and testing the game without calling the real server (game-data.md §3.7).
// Usage: dotnet HighscoreServer.dll [port]   (no port or 0: a free one). Listens on 127.0.0.1 only and
// prints its base URL (http://127.0.0.1:PORT/tiltcat/) as the first line on stdout, the value for the
// game's YAUTLFPSG_HIGHSCORE_URL environment variable.
// - POST .../newscore.php (ModeID, Name, Info, Score, Hash): stores the score if ModeID is known, Name is
//   1-12 characters, Info at most 12, Score an int and Hash = lowercase hex SHA1(Name + Info + Score + salt)
//   as Highscore.cs computes it; anything else is ignored. The answer is "OK".
// - POST .../requestscores.php (ModeID, Format=TOP10): answers "SERVER_" and the mode's 10 best scores,
//   best first (ties: earlier first), as name_COL_info_COL_score_COL_rank joined by _ROW_.
// Every answer is HTTP 200 (the client takes anything else as a failed request). Scores are kept in
// memory only and are lost when the program ends.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web;

const string Salt = "YOUR_SCORE_HASH_SALT"; // the client's salt (Highscore.cs sendScore)
var boards = new Dictionary<string, List<(string Name, string Info, int Score)>> { ["tc_pc_v1"] = new(), ["ra_pc_v1"] = new() };

int port = args.Length > 0 ? int.Parse(args[0]) : 0;
if (port == 0)
{
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
}
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"http://127.0.0.1:{port}/tiltcat/");

while (true)
{
    var context = listener.GetContext();
    string reply = "";
    try
    {
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        var form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
        string path = context.Request.Url.AbsolutePath;
        boards.TryGetValue(form["ModeID"] ?? "", out var board);
        if (path.EndsWith("/requestscores.php"))
        {
            var rows = (board ?? new()).Take(10).Select((e, i) => $"{Clean(e.Name)}_COL_{Clean(e.Info)}_COL_{e.Score}_COL_{i + 1}");
            reply = "SERVER_" + string.Join("_ROW_", rows);
        }
        else if (path.EndsWith("/newscore.php"))
        {
            string name = form["Name"] ?? "", info = form["Info"] ?? "", score = form["Score"] ?? "";
            string hash = Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(name + info + score + Salt)));
            if (board != null && name.Length is > 0 and <= 12 && info.Length <= 12 && int.TryParse(score, out int value) && hash == form["Hash"])
            {
                // Insert after every entry that is at least as good: best first, ties keep submission order.
                int at = board.FindIndex(e => e.Score < value);
                board.Insert(at < 0 ? board.Count : at, (name, info, value));
            }
            reply = "OK";
        }
        Console.WriteLine($"{context.Request.HttpMethod} {path} {body} -> {reply}");
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
    byte[] bytes = Encoding.UTF8.GetBytes(reply);
    context.Response.StatusCode = 200;
    context.Response.ContentType = "text/plain; charset=utf-8";
    context.Response.ContentLength64 = bytes.Length;
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}

// The client splits on _ROW_ and _COL_; lowercase them inside names (the client's Regex.Split is case-sensitive).
static string Clean(string s) => s.Replace("_ROW_", "_row_").Replace("_COL_", "_col_");
