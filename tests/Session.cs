using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// An interactive run of the player: commands are written one at a time, and `Screen()` reads the answer of a
    /// `screen` up to its `end`, so a test can look before it acts. Lines printed outside screens go to `Log`.
    /// </summary>
    public sealed class Session : IDisposable
    {
        readonly Process p;
        public readonly List<string> Log = new List<string>();
        public readonly string Data;

        public Session(string data = null, int seed = 1)
        {
            Data = data ?? Play.NewData();
            p = Play.Start(Data, seed);
            p.ErrorDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
        }

        /// <summary>Writes one or more commands (one a line).</summary>
        public Session Do(params string[] lines)
        {
            foreach (string l in lines) p.StandardInput.WriteLine(l);
            p.StandardInput.Flush();
            return this;
        }

        public Screen Screen()
        {
            Do("screen");
            var lines = new List<string>();
            string line;
            while ((line = p.StandardOutput.ReadLine()) != null)
            {
                if (lines.Count == 0 && !line.StartsWith("page ")) { Log.Add(line); continue; }
                if (line == "end") return new Screen(lines);
                lines.Add(line);
            }
            throw new InvalidOperationException("player ended: " + string.Join("\n", Log));
        }

        public void Dispose()
        {
            try
            {
                Do("quit");
                p.StandardInput.Close();
                Log.AddRange(p.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries));
                if (!p.WaitForExit(20000)) p.Kill();
            }
            catch (IOException) { }
            p.Dispose();
        }
    }

    /// <summary>One `screen` answer: page, popups, music and the visible items with their screen positions.</summary>
    public sealed class Screen
    {
        public readonly List<string> Lines;
        public readonly string Page, Music;
        public readonly string[] Popups;
        /// <summary>Items: kind (label/sprite/button), name (label text, sprite atlas/name, button name), x, y.</summary>
        public readonly List<(string kind, string name, int x, int y)> Items = new List<(string, string, int, int)>();

        public Screen(List<string> lines)
        {
            Lines = lines;
            Page = lines[0].Substring(5);
            Popups = lines[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
            Music = lines[2].Substring(6);
            foreach (string l in lines.Skip(3))
            {
                int sp = l.LastIndexOf(' '), k = l.IndexOf(' ');
                int[] xy = l.Substring(sp + 1).Split(',').Select(int.Parse).ToArray();
                string name = l.Substring(k + 1, sp - k - 1);
                if (name.StartsWith("\"")) name = name.Substring(1, name.Length - 2);
                Items.Add((l.Substring(0, k), name, xy[0], xy[1]));
            }
        }

        public IEnumerable<(string kind, string name, int x, int y)> Sprites(string prefix) =>
            Items.Where(i => i.kind == "sprite" && i.name.StartsWith(prefix));

        public bool Has(string kind, string name) => Items.Any(i => i.kind == kind && i.name == name);

        public override string ToString() => string.Join("\n", Lines);
    }
}
