/*
 * Subclasses the MVC anti-forgery token attribute and adds no behavior of its own.
 */
using Microsoft.AspNetCore.Mvc;

namespace Episerver.Marketing.Connector.Internal
{
    public class ValidateAntiForgeryReleaseToken : ValidateAntiForgeryTokenAttribute
    {
    }
}
