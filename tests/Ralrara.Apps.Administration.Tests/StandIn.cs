using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using GoogleApiServer;
using Xunit;

// The program keeps the endpoint of the last run, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralrara.Apps.Administration.Tests
{
    /// <summary>
    /// The stand-in started in-process, and the program's entry run against it.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly ApiServer fServer;

        public StandIn(int pageSize = 100, string seed = null)
        {
            fServer = new ApiServer("example.com", "admin@example.com", pageSize);
            if (seed != null)
            {
                fServer.LoadSeed(seed);
            }
            Endpoint = fServer.Start(0);
            Settings = new Dictionary<string, string>
            {
                ["RALRARA_DOMAIN"] = "example.com",
                ["RALRARA_ADMIN_USERNAME"] = "admin@example.com",
                ["RALRARA_ACCESS_TOKEN"] = "test-token",
                ["RALRARA_API_KEY"] = "test-key",
                ["RALRARA_API_ENDPOINT"] = Endpoint
            };
        }

        public string Endpoint { get; }

        public Dictionary<string, string> Settings { get; }

        /// <summary>
        /// Runs one command on a thread of its own, as one run of the program has.
        /// </summary>
        public (int Exit, string Out, string Err) Run(params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            var exit = -1;
            var thread = new Thread(() => exit = Program.Run(args, Settings, output, error));
            thread.Start();
            thread.Join();
            return (exit, output.ToString().Replace("\r\n", "\n"), error.ToString().Replace("\r\n", "\n"));
        }

        /// <summary>
        /// The lines a command prints, after checking that it succeeded.
        /// </summary>
        public string[] Lines(params string[] args)
        {
            var result = Run(args);
            Assert.True(result.Exit == 0, string.Join(" ", args) + ": " + result.Err);
            return result.Out.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Runs each command, given as one string of words split at spaces, and checks that it succeeded.
        /// </summary>
        public void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Lines(command.Split(' '));
            }
        }

        /// <summary>
        /// What the stand-in answers for a path of its own, for state that no command prints.
        /// </summary>
        public string Get(string path)
        {
            using var client = new HttpClient();
            client.DefaultRequestHeaders.Add("Authorization", "Bearer test-token");
            return client.GetStringAsync(Endpoint + path).Result;
        }

        public void Dispose()
        {
            fServer.Dispose();
        }
    }
}
