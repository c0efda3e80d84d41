using System.Diagnostics;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The web stand-in, started on 127.0.0.1 for the tests, optionally on a root folder of their own.
public sealed class Web : IDisposable
{
	public readonly string Proxy;
	private readonly Process process;

	public Web(string root)
	{
		int port;
		using (TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0))
		{
			probe.Start();
			port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		}
		Proxy = "http://127.0.0.1:" + port;
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
		start.ArgumentList.Add(Built("stubs/WebSite", "WebSite.dll"));
		start.ArgumentList.Add("--urls=" + Proxy);
		if (root != null) start.ArgumentList.Add("--root=" + root);
		process = Process.Start(start);
		for (int i = 0; ; i++)
		{
			try { using (new TcpClient("127.0.0.1", port)) return; }
			catch (SocketException) when (i < 100) { Thread.Sleep(100); }
		}
	}

	public static string Repo
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "KenoPool.slnx"))) dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	// The build output of a project of this tree, in the tests' own configuration.
	public static string Built(string project, string file)
	{
		string configuration = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
		return Path.Combine(Repo, project, "bin", configuration, "net10.0", file);
	}

	// A root folder holding the stand-in's own files, with the given files replaced.
	public static string Root(params (string Path, string Text)[] files)
	{
		string root = Directory.CreateTempSubdirectory("www").FullName;
		foreach (string file in Directory.GetFiles(Path.Combine(Repo, "stubs/WebSite/www"), "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(root, Path.GetRelativePath(Path.Combine(Repo, "stubs/WebSite/www"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		foreach ((string path, string text) in files) File.WriteAllText(Path.Combine(root, path), text);
		return root;
	}

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
	}
}

// Runs the host program as the README's start does, with typed commands; returns what it printed.
public static class Host
{
	public static string Run(Web web, string commands, string folder = null, string platform = "LinuxPlayer", string clipboard = "")
	{
		folder = folder ?? Directory.CreateTempSubdirectory("game").FullName;
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Web.Built("example", "Example.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = folder
		};
		start.Environment["http_proxy"] = web.Proxy;
		start.Environment["no_proxy"] = start.Environment["NO_PROXY"] = "";
		start.Environment["UNITY_PLATFORM"] = platform;
		start.Environment["UNITY_PLAYERPREFS"] = Path.Combine(folder, "PlayerPrefs.txt");
		start.Environment["PBPASTE_FILE"] = Path.Combine(folder, "clipboard.txt");
		start.Environment["PATH"] = Path.Combine(Web.Repo, "stubs/bin") + ":" + Environment.GetEnvironmentVariable("PATH");
		File.WriteAllText(Path.Combine(folder, "clipboard.txt"), clipboard);
		using (Process process = Process.Start(start))
		{
			Task<string> output = process.StandardOutput.ReadToEndAsync();
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
			process.StandardInput.Close();
			Assert.True(process.WaitForExit(120000), "the host did not end");
			return output.Result;
		}
	}
}

public class WebFixture : IDisposable
{
	public readonly Web Web;

	public WebFixture() : this(null)
	{
	}

	protected WebFixture(string root)
	{
		Web = new Web(root);
	}

	public void Dispose()
	{
		Web.Dispose();
	}
}

// The in-process table: the host's levels and commands, with the web stand-in behind the proxy setting,
// on a root folder of its own that the tests may change.
public sealed class TableFixture : WebFixture
{
	public static readonly List<string> Reports = new List<string>();
	public static readonly string Root = Web.Root();

	public TableFixture() : base(Root)
	{
		Environment.SetEnvironmentVariable("http_proxy", Web.Proxy);
		Engine.Reporter = Reports.Add;
		Levels.Register();
	}
}

[CollectionDefinition("Table")]
public class TableCollection : ICollectionFixture<TableFixture>
{
}
