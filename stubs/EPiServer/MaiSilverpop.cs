// Stand-in for Episerver CMS 11: the APIs that part 006 (MAI Silverpop provider) calls and no other part does:
// the names of the CMS's own edit tabs (EPiServer.DataAbstraction.SystemTabNames).
namespace EPiServer.DataAbstraction
{
    /// <summary>The group names of the CMS's own tabs in the edit view.</summary>
    public static class SystemTabNames
    {
        public const string Content = "Information";
    }
}
