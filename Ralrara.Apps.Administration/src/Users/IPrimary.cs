/*
 * Exposes a read-only flag telling whether an implementer is primary.
 */
namespace Ralrara.Apps.Administration.Users
{
    public interface IPrimary
    {
        bool Primary { get; }
    }
}
