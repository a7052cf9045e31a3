/*
 * Reads a cookie for the current request. A value that CookieWriter wrote earlier in the same
 * request is kept in HttpContext.Items, and it wins over the incoming request cookie. When the
 * result is null or empty and getFunction is given, getFunction produces the value, which is
 * written back through the writer and returned. Without an HTTP context, getFunction is the only
 * way to get a value.
 */
using System;
using Microsoft.AspNetCore.Http;

namespace Episerver.Marketing.Common.Cookies
{
    public class CookieReader : ICookieReader
    {
        private readonly ICookieWriter _writer;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public CookieReader(ICookieWriter writer, IHttpContextAccessor httpContextAccessor)
        {
            _writer = writer;
            _httpContextAccessor = httpContextAccessor;
        }

        /// <inheritdoc />
        public virtual string Read(string name, Func<string> getFunction = null)
        {
            var context = _httpContextAccessor.HttpContext;
            string value = null;

            if (context != null)
            {
                value = context.Items.TryGetValue(CookieWriter.RequestItemPrefix + name, out var written)
                    ? written as string
                    : context.Request.Cookies[name];
            }

            if (string.IsNullOrEmpty(value) && getFunction != null)
            {
                value = getFunction();
                _writer.Write(name, value);
            }

            return value;
        }
    }
}
