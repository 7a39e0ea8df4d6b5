using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Runs the game from its start (example/) as a player would: a new process for each launch,
	/// fed the start's commands, with its own PlayerPrefs file.
	/// </summary>
	public static class Play
	{
		/// <summary>A new PlayerPrefs file, holding the given JSON (or nothing).</summary>
		public static string Prefs(string json = null)
		{
			string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
			if (json != null)
				File.WriteAllText(path, json);
			return path;
		}

		/// <summary>
		/// Starts the game with these commands (one a line) and returns all it printed; env holds
		/// "NAME=VALUE" pairs set for this launch only (e.g. "POLICY_REGION=DE").
		/// </summary>
		public static string Run(string commands, string prefs = null, params string[] env)
		{
			var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Start.dll") + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = AppContext.BaseDirectory,
			};
			info.Environment["UNITY_PLAYERPREFS"] = prefs ?? Prefs();
			foreach (string pair in env)
				info.Environment[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
			using (Process process = Process.Start(info))
			{
				var error = process.StandardError.ReadToEndAsync();
				process.StandardInput.Write(commands.Replace("; ", "\n"));
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				Assert.True(process.WaitForExit(120000), "the game did not end");
				output += error.Result;
				Assert.DoesNotContain("error: ", output);
				return output;
			}
		}

		/// <summary>The part of the output that the command after `from` printed, up to the next command.</summary>
		public static string After(string output, string from)
		{
			int start = output.IndexOf("> " + from + "\n", StringComparison.Ordinal);
			Assert.True(start >= 0, "no command " + from);
			start += from.Length + 3;
			int end = output.IndexOf("\n> ", start, StringComparison.Ordinal);
			return end < 0 ? output.Substring(start) : output.Substring(start, end + 1 - start);
		}
	}

	/// <summary>
	/// The same start inside the test process, for what the output cannot show (an animator's
	/// state, a seeded bot, a container's foods). Tests using it share the engine, so they run in
	/// one collection, one at a time.
	/// </summary>
	public static class InProcess
	{
		/// <summary>built runs once the scene is built, before its first Start.</summary>
		public static void Load(string scene, string prefsJson = null, Action built = null)
		{
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Play.Prefs(prefsJson));
			Engine.Reset();
			Start.Host.Register();
			SceneManager.LoadScene(scene);
			Engine.Step(Start.Host.Frame);
			built?.Invoke();
			Engine.Step(Start.Host.Frame);
		}

		public static string Do(string commands)
		{
			var output = new StringWriter();
			foreach (string line in commands.Split(new[] { "; ", "\n" }, StringSplitOptions.RemoveEmptyEntries))
				Start.Host.Execute(line, output);
			Assert.DoesNotContain("error: ", output.ToString());
			return output.ToString();
		}
	}

	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}
}
