/*
 * Appends an HttpOnly cookie on path "/" that lasts one year from now (UTC), unless sessionCookie
 * is set. It also stores the value in HttpContext.Items under RequestItemPrefix plus the cookie
 * name, because a response cookie does not show up in Request.Cookies and CookieReader checks that
 * item first. A null value is sent as an empty cookie but stored as null. Without an HTTP context
 * nothing happens.
 */
using System;
using Microsoft.AspNetCore.Http;

namespace Episerver.Marketing.Common.Cookies
{
    public class CookieWriter : ICookieWriter
    {
        internal const string RequestItemPrefix = "Episerver.Marketing.Cookie:";
        private readonly IHttpContextAccessor _httpContextAccessor;

        public CookieWriter(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        /// <inheritdoc />
        public virtual void Write(string cookie, string value, bool sessionCookie = false)
        {
            var context = _httpContextAccessor.HttpContext;
            if (context == null)
            {
                return;
            }

            var options = new CookieOptions { HttpOnly = true, Path = "/" };
            if (!sessionCookie)
            {
                options.Expires = DateTimeOffset.UtcNow.AddYears(1);
            }

            context.Response.Cookies.Append(cookie, value ?? string.Empty, options);

            // later reads in this request see the new value
            context.Items[RequestItemPrefix + cookie] = value;
        }
    }
}
