using System;

namespace Ralrara.Apps.Administration
{
    /// <summary>
    /// An error status answered by a Google API.
    /// </summary>
    public class GoogleApiException : Exception
    {
        public GoogleApiException(int statusCode, string message) : base(message)
        {
        }
    }
}
