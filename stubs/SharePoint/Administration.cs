// Stand-in for SharePoint's web application: it holds this host's one site.
namespace Microsoft.SharePoint.Administration
{
    public static class SPWebApplication
    {
        public static readonly SPSite Site = new SPSite();
    }
}
