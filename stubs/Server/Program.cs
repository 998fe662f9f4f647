// Stand-in for the game's two web endpoints, run on this machine: `index666.php?player_id=N` answers
// the stored record of player N; `api/connect.php` takes the posted username, password and email,
// stores a new account (or checks the password of an existing one) and answers with its id or why
// it was refused. Accounts are kept in a text file, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class StandInServer
{
	public static void Main(string[] args)
	{
		string url = "http://127.0.0.1:8066";
		string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dungeon_puzzle_server", "accounts.txt");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--url") url = args[i + 1];
			else if (args[i] == "--store") store = args[i + 1];
		}
		WebApplication app = Start(url, store);
		Console.WriteLine("listening on " + app.Urls.First() + ", accounts in " + store);
		app.WaitForShutdown();
	}

	/// <summary>Starts the server at the URL (port 0: a free one, see Urls) with its account file.</summary>
	public static WebApplication Start(string url, string store)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.UseUrls(url);
		WebApplication app = builder.Build();
		Accounts accounts = new Accounts(Path.GetFullPath(store));
		app.MapGet("/index666.php", (HttpRequest r) =>
		{
			if (!int.TryParse(r.Query["player_id"], out int id)) return Results.Text("player_id must be a number", statusCode: 400);
			string[] a = accounts.Find(id);
			return a == null ? Results.Text("no player " + id, statusCode: 404) : Results.Text("player " + a[0] + ": " + a[1] + ", " + a[2]);
		});
		app.MapPost("/api/connect.php", (HttpRequest r) =>
		{
			IFormCollection f = r.HasFormContentType ? r.Form : FormCollection.Empty;
			string answer = accounts.Connect(f["username"].ToString(), f["password"].ToString(), f["email"].ToString());
			return Results.Text(answer, statusCode: answer.StartsWith("id=") ? 200 : 400);
		});
		app.Start();
		return app;
	}

	class Accounts
	{
		readonly string path;

		public Accounts(string path)
		{
			this.path = path;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
		}

		/// <summary>id, username, email, password of each stored account.</summary>
		List<string[]> All()
		{
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToList() : new List<string[]>();
		}

		public string[] Find(int id)
		{
			lock (this) return All().Find(a => a[0] == id.ToString());
		}

		public string Connect(string name, string password, string email)
		{
			if (name == string.Empty) return "refused: the username is empty";
			if (password == string.Empty) return "refused: the password is empty";
			lock (this)
			{
				List<string[]> all = All();
				string[] old = all.Find(a => a[1] == name);
				if (old != null) return old[3] == password ? "id=" + old[0] : "refused: wrong password for " + old[1];
				int id = all.Count + 1;
				File.AppendAllLines(path, new[] { string.Join("\t", id, name, email, password) });
				return "id=" + id;
			}
		}
	}
}
