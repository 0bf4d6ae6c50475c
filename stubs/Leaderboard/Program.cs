// Replacement for the online leaderboard server at Highscores.webURL, kept in memory. Start it with
// --urls http://127.0.0.1:PORT; the game reaches it through HTTP_PROXY=http://127.0.0.1:PORT.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);
ConcurrentDictionary<string, (int score, DateTime date)> best = new ConcurrentDictionary<string, (int score, DateTime date)>();

// Keeps each name's best score.
app.MapGet("/lb/{code}/add/{name}/{score:int}", (string name, int score) =>
{
    best.AddOrUpdate(name, (score, DateTime.Now), (_, old) => score > old.score ? (score, DateTime.Now) : old);
    return "OK";
});

// One line an entry, best first: name|score|0||date|index, the index counting from 0.
app.MapGet("/lb/{code}/pipe/", () => Results.Text(string.Join("\n", best
    .OrderByDescending(e => e.Value.score)
    .Select((e, i) => e.Key + "|" + e.Value.score + "|0||" + e.Value.date.ToString("M/d/yyyy h:mm:ss tt") + "|" + i))));

app.Run();
