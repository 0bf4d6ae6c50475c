using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One install of the game: its own PlayerPrefs file and its own leaderboard replacement. Each Play
/// is a run of the player, fed typed commands as a user would.
/// </summary>
public sealed class Session : IDisposable
{
    /// <summary>
    /// From a first start to the title menu, logged in as Bob.
    /// </summary>
    public static readonly string[] Login = { "wait 8", "type InputText Bob", "click IdOk", "wait 3", "tap right", "wait 2" };

    /// <summary>
    /// From the splash, with a stored name, to the infinite mode or to the tutorial select screen.
    /// </summary>
    public static readonly string[] ToInfinite = { "wait 8", "tap right", "wait 2", "click InfiniteButton", "wait 3" };
    public static readonly string[] ToSelect = { "wait 8", "tap right", "wait 2", "click TutorialButton", "wait 6" };

    /// <summary>
    /// Month 1's touch lesson, from its start to its clear.
    /// </summary>
    public static readonly string[] Lesson = { "wait 5", "tap right", "wait 0.5", "tap left", "wait 0.5", "tap right", "tap right", "tap left", "tap left", "wait 2" };

    readonly string prefs = Path.GetTempFileName();
    readonly HttpClient client = new HttpClient();
    readonly Process board;
    readonly string url;

    /// <summary>
    /// prefs: what an earlier run left in PlayerPrefs, "key\tvalue" a line.
    /// </summary>
    public Session(params string[] prefs)
    {
        File.WriteAllLines(this.prefs, prefs);
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        board = Start("Leaderboard.dll --urls " + url);
        for (int i = 0; ; i++)
        {
            try
            {
                Board();
                break;
            }
            catch (Exception) when (i < 100)
            {
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// The leaderboard's list, as the game downloads it.
    /// </summary>
    public string Board(string path = "/lb/code/pipe/")
    {
        return client.GetStringAsync(url + path).Result;
    }

    public void Add(string name, int score)
    {
        Board("/lb/code/add/" + name + "/" + score);
    }

    public string Prefs
    {
        get { return File.ReadAllText(prefs); }
    }

    public string Play(params string[] commands)
    {
        Process player = Start("Player.dll");
        player.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        Xunit.Assert.DoesNotContain("Exception", output);
        return output;
    }

    /// <summary>
    /// What each show printed, in order.
    /// </summary>
    public static string[] Shows(string output)
    {
        return output.Split("> show").Skip(1).Select(s => s.Substring(0, s.IndexOf("\n> ") + 1)).ToArray();
    }

    /// <summary>
    /// What a show printed for the object, after its name; null when it was not shown.
    /// </summary>
    public static string Of(string show, string name)
    {
        return show.Split('\n').Where(l => l.StartsWith("  " + name + " ")).Select(l => l.Substring(name.Length + 3)).FirstOrDefault();
    }

    Process Start(string arguments)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", arguments)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = arguments == "Player.dll",
            RedirectStandardOutput = arguments == "Player.dll"
        };
        start.Environment["PLAYERPREFS"] = prefs;
        start.Environment["HTTP_PROXY"] = url;
        return Process.Start(start);
    }

    public void Dispose()
    {
        board.Kill();
        board.WaitForExit();
        File.Delete(prefs);
    }
}
