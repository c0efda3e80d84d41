// Stand-in for the web services the game calls (not those services): one small local web server. Requests
// arrive in proxy form (the game's http_proxy points here) and are answered by their host and path:
// plain files from the root folder (--root, www/ by default), the caller's address, a blank image, a scores
// list kept in memory that starts from scores.txt (`name score` lines), licence checks that always refuse;
// anything else is 404.
using System.Globalization;

var app = WebApplication.CreateBuilder(args).Build();
string root = app.Configuration["root"] ?? Path.Combine(AppContext.BaseDirectory, "www");
var scores = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "scores.txt"))
	.Select(line => (Name: line.Substring(0, line.LastIndexOf(' ')), Score: int.Parse(line.Substring(line.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture))).ToList();
var winners = new List<string>();
string[] licence = { "SQLCheck.php", "PPPCheck.php", "MSSCheck.php", "PPPSubs.php", "SQLMod.php", "PPPMod.php", "MSSMod.php" };
// A blank 1x1 GIF.
byte[] blank = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");

app.Run(async context =>
{
	var request = context.Request;
	string file = Path.GetFileName(request.Path.Value);
	if (file == "MyIP.php")
	{
		await context.Response.WriteAsync(context.Connection.RemoteIpAddress?.ToString() ?? "");
	}
	else if (file == "GifToJpg.php")
	{
		context.Response.ContentType = "image/gif";
		await context.Response.Body.WriteAsync(blank);
	}
	else if (file == "display.php")
	{
		string list;
		lock (scores) list = string.Concat(scores.OrderByDescending(s => s.Score).Take(100).Select(s => s.Name + " " + s.Score + "\n"));
		await context.Response.WriteAsync(list);
	}
	else if (file == "addscore.php" && int.TryParse(request.Query["score"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int score))
	{
		lock (scores) scores.Add((request.Query["name"], score));
	}
	else if (file == "addwinner.php")
	{
		lock (winners) winners.Add(request.QueryString.Value);
	}
	else if (licence.Contains(file))
	{
		// Always refuses: an empty answer.
	}
	else
	{
		string path = Path.GetFullPath(Path.Combine(root, request.Host.Host, request.Path.Value.TrimStart('/')));
		if (path.StartsWith(Path.GetFullPath(root)) && File.Exists(path)) await context.Response.SendFileAsync(path);
		else context.Response.StatusCode = 404;
	}
});

app.Run();
