using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Ralrara.Apps.Administration.Commands;

namespace Ralrara.Apps.Administration
{
    /// <summary>
    /// The start: runs one command by the name a user types, with settings from the environment.
    /// </summary>
    public static class Program
    {
        private static readonly string[] sSettingNames =
        {
            "RALRARA_DOMAIN", "RALRARA_ADMIN_USERNAME", "RALRARA_ACCESS_TOKEN", "RALRARA_API_KEY", "RALRARA_DEBUG", "RALRARA_API_ENDPOINT"
        };

        private static readonly string[] sGoogleHosts =
        {
            "https://www.googleapis.com/", "https://apps-apis.google.com/", "https://www.google.com/", "https://docs.google.com/"
        };

        /// <summary>
        /// Every command class of the program, by name: AddNicknameCommand is "add-nickname", and
        /// the classes of ...EmailSettings are typed after "email-settings".
        /// </summary>
        private static readonly SortedDictionary<string, Type> sCommands = new SortedDictionary<string, Type>(
            typeof(Program).Assembly.GetTypes()
                .Where(type => !type.IsAbstract && typeof(IAdministrationCommand).IsAssignableFrom(type))
                .ToDictionary(CommandName));

        private static string sEndpoint;

        static Program()
        {
            foreach (var host in sGoogleHosts)
            {
                WebRequest.RegisterPrefix(host, new EndpointRequestCreator());
            }
        }

        public static int Main(string[] args)
        {
            var settings = sSettingNames.ToDictionary(name => name, Environment.GetEnvironmentVariable);
            return Run(args, settings, Console.Out, Console.Error);
        }

        /// <summary>
        /// Runs the command that args name; 0 when it succeeds, 1 when it fails or throws.
        /// </summary>
        public static int Run(string[] args, IDictionary<string, string> settings, TextWriter output, TextWriter error)
        {
            settings.TryGetValue("RALRARA_API_ENDPOINT", out sEndpoint);
            var context = new ConsoleContext(settings, output, error);
            if (args.Length == 0 || args[0] == "help")
            {
                foreach (var command in sCommands)
                {
                    var instance = (IAdministrationCommand)Activator.CreateInstance(command.Value);
                    context.WriteLine(string.Format("{0} {1}", command.Key, instance.GetUsage()).TrimEnd());
                    context.WriteLine("    {0}", instance.GetHelpMessage());
                }
                return 0;
            }
            var nameLength = args[0] == "email-settings" && args.Length > 1 ? 2 : 1;
            try
            {
                return context.RequestCommand(string.Join(" ", args.Take(nameLength)), args.Skip(nameLength).ToArray()) ? 0 : 1;
            }
            catch (Exception e)
            {
                context.ErrorLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// A new instance of the named command, or null when no command has that name.
        /// </summary>
        internal static IAdministrationCommand FindCommand(string name)
        {
            return sCommands.TryGetValue(name, out var type) ? (IAdministrationCommand)Activator.CreateInstance(type) : null;
        }

        private static string CommandName(Type type)
        {
            var name = Regex.Replace(type.Name.Substring(0, type.Name.Length - "Command".Length), "(?<!^)([A-Z])", "-$1").ToLower();
            return type.Namespace.EndsWith(".EmailSettings") ? "email-settings " + name : name;
        }

        /// <summary>
        /// With RALRARA_API_ENDPOINT set, a request for one of Google's hosts goes to that base
        /// with its path and query.
        /// </summary>
        private class EndpointRequestCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return string.IsNullOrEmpty(sEndpoint) ? WebRequest.CreateHttp(uri) : WebRequest.CreateHttp(sEndpoint.TrimEnd('/') + uri.PathAndQuery);
            }
        }
    }
}
