using System;
using Microsoft.AspNetCore.Http;
using Episerver.Marketing.Common.Cookies;
using Episerver.Marketing.Connector.Framework.Services;

namespace Episerver.Marketing.Connector.Framework.Cookies
{
    internal class EncryptedCookieReader : CookieReader
    {
        private readonly IEncryptionService _encryptionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptedCookieReader" /> class.
        /// </summary>
        public EncryptedCookieReader(ICookieWriter writer, IHttpContextAccessor httpContextAccessor, IEncryptionService encryptionService) : base(writer, httpContextAccessor)
        {
            _encryptionService = encryptionService;
        }

        /// <summary>
        /// Reads a cookie with a given name and if not present will grab from the fallback getter function and write for use next time
        /// </summary>
        /// <param name="name">The name of the cookie.</param>
        /// <param name="getFunction">The fallback getter function.</param>
        /// <returns>The cookie value or fallback empty value / null.</returns>
        public override string Read(string name, Func<string> getFunction = null)
        {
            var cookieValue = base.Read(name, getFunction);

            if (string.IsNullOrEmpty(cookieValue) && getFunction != null)
            {
                cookieValue = getFunction();
            }

            if (cookieValue != null && cookieValue.StartsWith("!!=!encrypt!=!!"))
            {
                cookieValue = _encryptionService.Decrypt(name, cookieValue);
            }

            return cookieValue;
        }
    }
}
