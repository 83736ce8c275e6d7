// Stands in for the game's score server, which is not part of this project: a small HTTP server on
// 127.0.0.1. Set as the HTTP proxy, it takes the requests for the score URL that the code names; it
// records each submission that the query carries (name, score, time) and answers a plain GET of the
// score URL with the board, best score first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class ScoreServer
{
    readonly TcpListener listener;
    readonly List<(string name, int score, int time)> scores = new List<(string, int, int)>();

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    // Port 0 takes a free one.
    public ScoreServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        _ = Serve();
    }

    public void Stop() => listener.Stop();

    public static void Main(string[] args)
    {
        var server = new ScoreServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine($"score server on http://127.0.0.1:{server.Port}");
        Thread.Sleep(Timeout.Infinite);
    }

    async Task Serve()
    {
        while (true)
        {
            using var client = await listener.AcceptTcpClientAsync();
            try
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream);
                var target = (await reader.ReadLineAsync()).Split(' ')[1];
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                var body = Answer(new Uri(new Uri("http://127.0.0.1/"), target));
                var bytes = Encoding.UTF8.GetBytes(body);
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n"));
                await stream.WriteAsync(bytes);
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
            }
        }
    }

    string Answer(Uri uri)
    {
        var query = HttpUtility.ParseQueryString(uri.Query);
        if (query["name"] == null)
            return string.Join("\n", scores.OrderByDescending(s => s.score).Select(s => $"{s.name}  {s.score}  {s.time} sec"));
        scores.Add((query["name"], int.Parse(query["score"]), int.Parse(query["time"])));
        return "ok";
    }
}
