using Microsoft.AspNetCore.Http;
using Episerver.Marketing.Common.Cookies;
using Episerver.Marketing.Connector.Framework.Services;

namespace Episerver.Marketing.Connector.Framework.Cookies
{
    /// <summary>
    /// Cookie writer that runs every value through the encryption service before the base class
    /// writes it.
    /// </summary>
    internal class EncryptedCookieWriter : CookieWriter
    {
        private readonly IEncryptionService _encryptionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="EncryptedCookieWriter" /> class.
        /// </summary>
        public EncryptedCookieWriter(IEncryptionService encryptionService, IHttpContextAccessor httpContextAccessor) : base(httpContextAccessor)
        {
            _encryptionService = encryptionService;
        }

        /// <summary>
        /// Writes the encrypted contents to a cookie with the specified cookie name.
        /// </summary>
        /// <param name="cookie">The name on the cookie you want to manipulate.</param>
        /// <param name="value">The value you wish to put into the cookie.</param>
        /// <param name="sessionCookie">Indicates whether the cookie should be a session cookie.</param>
        public override void Write(string cookie, string value, bool sessionCookie = false)
        {
            // Only the value is encrypted, and the cookie name is handed to Encrypt alongside it.
            // The name itself goes to the base writer unchanged, along with the session flag.
            base.Write(cookie, _encryptionService.Encrypt(cookie, value), sessionCookie);
        }
    }
}
