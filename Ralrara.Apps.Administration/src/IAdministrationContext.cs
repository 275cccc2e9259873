namespace Ralrara.Apps.Administration
{
    /// <summary>
    /// The settings and the output that a command runs with.
    /// </summary>
    public interface IAdministrationContext
    {
        string Domain { get; }

        string AdminUsername { get; }

        string AccessToken { get; }

        string ApiKey { get; }

        void Write(object value);

        void WriteLine();

        void WriteLine(object value);

        /// <summary>
        /// A format with no arguments is printed as it is.
        /// </summary>
        void WriteLine(string format, params object[] args);

        void ErrorLine(string message);

        void DebugLine(string format, params object[] args);

        /// <summary>
        /// Runs another command by the name a user types.
        /// </summary>
        bool RequestCommand(string name, params string[] args);
    }
}
