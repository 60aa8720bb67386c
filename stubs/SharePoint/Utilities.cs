// Stand-in for SharePoint's utilities: the hive's paths, its resources and script encoding.
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Utilities
{
    public static class SPUtility
    {
        // The hive ("12") is laid out in the site's App_Data.
        public static string GetGenericSetupPath(string subdir)
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "12", subdir);
        }

        // Reads "$Resources:Key" from the hive's Resources/<file>.resx.
        public static string GetLocalizedString(string source, string defaultResourceFile, uint language)
        {
            var key = source.Substring("$Resources:".Length);
            var resx = XDocument.Load(Path.Combine(GetGenericSetupPath("Resources"), defaultResourceFile + ".resx"));
            return resx.Root.Elements("data").First(data => (string)data.Attribute("name") == key).Element("value").Value;
        }
    }

    public static class SPHttpUtility
    {
        public static string EcmaScriptStringLiteralEncode(string scriptLiteralToEncode)
        {
            return HttpUtility.JavaScriptStringEncode(scriptLiteralToEncode);
        }
    }
}
