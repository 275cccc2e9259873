// The stand-in for Google's servers (Directory, Groups Settings, Calendar and the GData feeds),
// which can't be had here: a small server on 127.0.0.1 that keeps its state in memory.
using System;
using System.IO;
using System.Threading;

namespace GoogleApiServer
{
    public static class Program
    {
        /// <summary>
        /// --port N --domain NAME --admin ADDRESS [--seed FILE] [--page-size N]
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 8089, pageSize = 100;
            string domain = "example.com", admin = null, seed = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--domain": domain = args[i + 1]; break;
                    case "--admin": admin = args[i + 1]; break;
                    case "--seed": seed = args[i + 1]; break;
                    case "--page-size": pageSize = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("usage: --port N --domain NAME --admin ADDRESS [--seed FILE] [--page-size N]");
                        return 2;
                }
            }
            using (var server = new ApiServer(domain, admin ?? "admin@" + domain, pageSize))
            {
                if (seed != null)
                {
                    server.LoadSeed(File.ReadAllText(seed));
                }
                Console.WriteLine("Listening on {0}", server.Start(port));
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
