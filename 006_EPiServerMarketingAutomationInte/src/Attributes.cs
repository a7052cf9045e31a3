/*
 * Nests an attribute that carries a Requires flag fixed by its constructor argument.
 */
using System;

namespace EPiServer.MarketingAutomationIntegration.Silverpop
{
    public class Attributes
    {

        public class RequiresAuthenticationAttribute : Attribute
        {
            /// <summary>
            /// Because the field is readonly, the flag cannot change once the attribute is built.
            /// </summary>
            private readonly bool _requires;

            public bool Requires
            {
                get { return _requires; }
            }

            public RequiresAuthenticationAttribute(bool requires)
            {
                _requires = requires;
            }
        }
    }
}
