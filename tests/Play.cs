using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Runs player/ as a new player would: its own process fed commands a line, with its own PlayerPrefs
/// file, and gives back what it printed. A run started with the same Play goes on from the saved
/// progress, as a restart of the game does.
/// </summary>
public class Play
{
	public readonly string prefs = Path.Combine(Path.GetTempPath(), "td-" + Guid.NewGuid() + ".prefs");

	/// <summary>Level 1 tapped on the selection screen, the mission loaded and its guide closed.</summary>
	public const string Mission1 = "click Level1\nwait 2.5\nclick GuideClose\n";

	/// <summary>Drag spacing set to 0 in the options, so a dragged tower lands on the cell under the pointer.</summary>
	public const string NoDragSpacing = "click Options\nslide Horizontal 0\nslide Vertical 0\nclick OptionsOK\n";

	public static string Place(string item, string cell) => $"press {item}\naim {cell}\nwait 0.1\nrelease {item}\n";

	public string Run(string commands)
	{
		string dir = AppContext.BaseDirectory;
		var start = new ProcessStartInfo("dotnet", Path.Combine(dir, "Player.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			WorkingDirectory = Path.GetTempPath(),
		};
		start.Environment["PLAYERPREFS_FILE"] = prefs;
		using Process p = Process.Start(start);
		var output = p.StandardOutput.ReadToEndAsync();
		p.StandardInput.Write(commands);
		p.StandardInput.Close();
		Assert.True(p.WaitForExit(120000), "the player did not end");
		return output.Result;
	}

	/// <summary>What `look NAME` printed for the n-th (from 0) look at that name, up to the next object.</summary>
	public static string Look(string output, string name, int n = 0)
	{
		var matches = Regex.Matches(output, "^" + Regex.Escape(name) + ": (active|inactive).*\\n(  .*\\n)*", RegexOptions.Multiline);
		Assert.True(matches.Count > n, "no look at " + name + " in:\n" + output);
		return matches[n].Value;
	}
}
