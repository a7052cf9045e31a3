using System;

namespace Episerver.Marketing.Common.Cookies
{
    /// <summary>
    /// Reads cookies of the current request.
    /// </summary>
    public interface ICookieReader
    {
        /// <summary>
        /// Reads a cookie; when it is not set and a function is given, the function's value is written and returned.
        /// </summary>
        string Read(string name, Func<string> getFunction = null);
    }
}
