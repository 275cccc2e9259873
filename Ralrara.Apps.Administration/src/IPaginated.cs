namespace Ralrara.Apps.Administration
{
    /// <summary>
    /// One page of a JSON listing; NextPageToken is null on the last page.
    /// </summary>
    public interface IPaginated<T>
    {
        string NextPageToken { get; }

        T Prepare();
    }
}
