// Stand-in for SharePoint's object model: the one site, its webs, the request's context and elevated code.
using System;
using System.Web;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Serves one in-memory site whose root web holds the lists. SPContext is cached per request in
    /// HttpContext.Items. RunWithElevatedPrivileges just calls the code, with none of SharePoint's
    /// change of identity.
    /// </summary>
    public class SPContext
    {
        public static SPContext Current
        {
            get
            {
                var context = (SPContext)HttpContext.Current.Items[typeof(SPContext)];
                if (context == null)
                    HttpContext.Current.Items[typeof(SPContext)] = context = new SPContext();
                return context;
            }
        }

        public SPSite Site { get { return SPWebApplication.Site; } }
        public SPWeb Web { get { return Site.RootWeb; } }
        public SPList List { get; set; }
        public SPListItem ListItem { get; set; }
        public SPFieldCollection Fields { get { return List.Fields; } }
    }

    public class SPSite : IDisposable
    {
        internal SPSite()
        {
            ID = Guid.NewGuid();
            RootWeb = new SPWeb(this);
        }

        // Opens the one site again, as elevated code does.
        public SPSite(Guid id)
        {
            ID = id;
            RootWeb = SPWebApplication.Site.RootWeb;
        }

        public Guid ID { get; private set; }

        public string Url { get { return HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority); } }
        public SPWeb RootWeb { get; private set; }

        public void Dispose()
        {
        }
    }

    public class SPWeb
    {
        internal SPWeb(SPSite site)
        {
            Site = site;
            Lists = new SPListCollection(this);
            Language = 1046;
        }

        public SPSite Site { get; private set; }
        public string Url { get { return Site.Url; } }
        public uint Language { get; set; }
        public SPListCollection Lists { get; private set; }
    }

    public static class SPSecurity
    {
        public delegate void CodeToRunElevated();

        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            secureCode();
        }
    }
}
