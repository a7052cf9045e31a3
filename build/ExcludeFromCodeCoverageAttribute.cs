// The parts mark classes [ExcludeFromCodeCoverage(Justification = ...)], a property that .NET Framework 4.8's
// attribute lacks (it came with .NET 5). This copy, compiled into each assembly, takes its place there.
namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false)]
    internal sealed class ExcludeFromCodeCoverageAttribute : Attribute
    {
        public string Justification { get; set; }
    }
}
