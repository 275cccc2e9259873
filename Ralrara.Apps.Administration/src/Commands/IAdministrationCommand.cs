namespace Ralrara.Apps.Administration.Commands
{
    /// <summary>
    /// One thing an administrator types: its help, its usage and its work.
    /// </summary>
    public interface IAdministrationCommand
    {
        string GetHelpMessage();

        string GetUsage();

        bool Execute(string[] args, IAdministrationContext context);
    }
}
