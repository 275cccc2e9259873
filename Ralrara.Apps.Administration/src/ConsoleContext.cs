/*
 * Holds one run's settings, read once from a name-to-value map, and sends results to the output
 * writer and errors and debug lines to the error writer. RequestCommand looks a name up through
 * Program.FindCommand and runs the new instance with this same context, so a command that calls
 * another shares its settings and writers.
 */
using System.Collections.Generic;
using System.IO;

namespace Ralrara.Apps.Administration
{
    /// <summary>
    /// The context of one run: the settings, standard output for results, and standard error for
    /// errors and (with RALRARA_DEBUG set) debug lines.
    /// </summary>
    public class ConsoleContext : IAdministrationContext
    {
        private readonly TextWriter fOutput;
        private readonly TextWriter fError;
        private readonly bool fDebug;

        public ConsoleContext(IDictionary<string, string> settings, TextWriter output, TextWriter error)
        {
            Domain = Setting(settings, "RALRARA_DOMAIN");
            AdminUsername = Setting(settings, "RALRARA_ADMIN_USERNAME");
            AccessToken = Setting(settings, "RALRARA_ACCESS_TOKEN");
            ApiKey = Setting(settings, "RALRARA_API_KEY");
            // Debug is on for any non-empty value, even "0" or "false"; a missing or null setting
            // gives an empty string and leaves it off.
            fDebug = Setting(settings, "RALRARA_DEBUG").Length > 0;
            fOutput = output;
            fError = error;
        }

        public string Domain { get; }

        public string AdminUsername { get; }

        public string AccessToken { get; }

        public string ApiKey { get; }

        public void Write(object value)
        {
            fOutput.Write(value);
        }

        public void WriteLine()
        {
            fOutput.WriteLine();
        }

        public void WriteLine(object value)
        {
            fOutput.WriteLine(value);
        }

        public void WriteLine(string format, params object[] args)
        {
            fOutput.WriteLine(Format(format, args));
        }

        public void ErrorLine(string message)
        {
            fError.WriteLine(message);
        }

        public void DebugLine(string format, params object[] args)
        {
            if (fDebug)
            {
                fError.WriteLine(Format(format, args));
            }
        }

        /// <summary>
        /// Runs the named command in this context; with debug on, prints the scope it asks for
        /// first. An unknown name throws.
        /// </summary>
        public bool RequestCommand(string name, params string[] args)
        {
            var command = Program.FindCommand(name);
            if (command == null)
            {
                throw new KeyNotFoundException(string.Format("コマンドが見つかりません: {0}", name));
            }
            // Only GoogleApiCommand subclasses have a scope to print, and DebugLine prints it only
            // when debug is on.
            if (command is GoogleApiCommand apiCommand)
            {
                DebugLine("scope: {0}", apiCommand.GetApiScope());
            }
            return command.Execute(args, this);
        }

        private static string Format(string format, object[] args)
        {
            // With no arguments the format is printed as it is, so a plain message holding braces
            // such as "{x}" does not make string.Format throw.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        /// <summary>
        /// Every setting becomes a non-null string, so the constructor can test Length without a
        /// null check.
        /// </summary>
        private static string Setting(IDictionary<string, string> settings, string name)
        {
            return settings.TryGetValue(name, out var value) && value != null ? value : string.Empty;
        }
    }
}
