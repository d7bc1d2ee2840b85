using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Runs the built player as a child process on a data folder and returns what it prints.</summary>
public sealed class PlayerRun : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid());

    public string Play(params string[] commands) { return PlayOn("720x1280", commands); }

    public string PlayOn(string screen, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", Data, "--screen", screen }) start.ArgumentList.Add(a);
        using Process p = Process.Start(start);
        var output = p.StandardOutput.ReadToEndAsync();
        p.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException("player did not end"); }
        return output.Result;
    }

    /// <summary>Starts the player and plays commands a batch at a time, so that later commands can follow what it printed.</summary>
    public Session Start()
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", Data }) start.ArgumentList.Add(a);
        return new Session(Process.Start(start));
    }

    public sealed class Session : IDisposable
    {
        readonly Process process;
        public Session(Process process) { this.process = process; }

        /// <summary>Plays the commands and returns what they printed.</summary>
        public string Play(params string[] commands)
        {
            foreach (string c in commands.Append("show end-of-batch")) process.StandardInput.WriteLine(c);
            var output = new System.Text.StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "error: no active object at end-of-batch") output.Append(line).Append('\n');
            return output.ToString();
        }

        public void Dispose()
        {
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            process.StandardOutput.ReadToEnd();
            process.WaitForExit(60000);
            process.Dispose();
        }
    }

    /// <summary>Sets saved values in the data folder's prefs file, as a person editing it would.</summary>
    public void Edit(params (string key, string value)[] values)
    {
        string file = Path.Combine(Data, "prefs.txt");
        var lines = File.ReadAllLines(file).Where(l => !values.Any(v => l.StartsWith(v.key + "="))).ToList();
        lines.AddRange(values.Select(v => v.key + "=" + v.value));
        File.WriteAllLines(file, lines);
    }

    public string Prefs { get { return File.ReadAllText(Path.Combine(Data, "prefs.txt")); } }

    /// <summary>The text that follows a command's echo, up to the next command.</summary>
    public static string After(string output, string command)
    {
        int i = output.IndexOf("> " + command + "\n", StringComparison.Ordinal);
        if (i < 0) return "";
        string rest = output.Substring(i + command.Length + 3);
        int next = rest.StartsWith("> ", StringComparison.Ordinal) ? -1 : rest.IndexOf("\n> ", StringComparison.Ordinal);
        return rest.StartsWith("> ", StringComparison.Ordinal) ? "" : next < 0 ? rest : rest.Substring(0, next + 1);
    }

    public void Dispose() { if (Directory.Exists(Data)) Directory.Delete(Data, true); }
}
