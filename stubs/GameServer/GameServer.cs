/*
 * Stand-in for the game's server, which can't be had here. It listens on the address given as its
 * argument (loopback), answers each request with 200 and prints one line per request: method,
 * path and body.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

public static class GameServer
{
    public static void Main(string[] args)
    {
        Start(args[0], Console.WriteLine);
        Console.WriteLine("listening on " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string url, Action<string> print)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(url.TrimEnd('/') + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                print(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }
}
