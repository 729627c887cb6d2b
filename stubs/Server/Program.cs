// Runs the server stand-ins alone (dotnet run --project stubs/Server [data.json]), printing each request line.
using System;
using System.Threading;

namespace WelteFen.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServerHost.Echo = Console.WriteLine;
            ServerHost.Start(args.Length > 0 ? args[0] : null);
            Console.WriteLine("WelteFen server stand-ins listening on http://127.0.0.1:18080/ (Ctrl+C stops)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
