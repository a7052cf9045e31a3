namespace Episerver.Marketing.Common.Cookies
{
    /// <summary>
    /// Writes cookies to the current response.
    /// </summary>
    public interface ICookieWriter
    {
        /// <summary>
        /// Writes a cookie, for the browser session only or for a year.
        /// </summary>
        void Write(string cookie, string value, bool sessionCookie = false);
    }
}
