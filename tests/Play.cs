using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Runs the player in its own process, with a fresh data folder unless one is given, feeding it a script of typed
    /// commands, and gives back what it printed. The game keeps its state in static singletons, hence a process a run.
    /// </summary>
    public static class Play
    {
        public static string NewData()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bubble-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Starts the player on the data folder, with its standard streams redirected.</summary>
        public static Process Start(string data, int seed = 1, IDictionary<string, string> env = null)
        {
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            psi.ArgumentList.Add("--data");
            psi.ArgumentList.Add(data);
            psi.ArgumentList.Add("--seed");
            psi.ArgumentList.Add(seed.ToString());
            // Tracking goes to a closed local port unless a test points it at its stats server stand-in.
            psi.Environment["http_proxy"] = "http://127.0.0.1:9";
            if (env != null) foreach (var kv in env) psi.Environment[kv.Key] = kv.Value;
            return Process.Start(psi);
        }

        public static string Run(string script, string data = null, IDictionary<string, string> env = null)
        {
            using var p = Start(data ?? NewData(), 1, env);
            var err = p.StandardError.ReadToEndAsync();
            var output = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(script.Replace("\r", ""));
            p.StandardInput.Close();
            if (!p.WaitForExit(180000)) { p.Kill(); throw new TimeoutException(output.Result); }
            return output.Result;
        }

        /// <summary>The blocks printed by each `screen`, in order.</summary>
        public static List<string> Screens(string output)
        {
            var list = new List<string>();
            int i = 0;
            while ((i = output.IndexOf("page ", i, StringComparison.Ordinal)) >= 0)
            {
                int end = output.IndexOf("\nend", i, StringComparison.Ordinal);
                if (end < 0) break;
                list.Add(output.Substring(i, end - i));
                i = end;
            }
            return list;
        }

        public static string Last(string output) => Screens(output).Last();
    }
}
