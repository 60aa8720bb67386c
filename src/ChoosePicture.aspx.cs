/*
 * Uploads one image from a popup for an image field on the opener page. The handler scales the
 * image's size with Resizer and, under elevated privileges, saves the bytes into a picture library
 * on the root web. It then writes script that shows the file in the opener's image element, stores
 * its URL in the hidden field named by the query string, and closes the popup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebControls;
using System.Drawing;

namespace ImageField
{
    public class ChoosePicture : LayoutsPageBase
    {
        protected FileUpload uploader;

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Page.Response.Write("<script language='javascript'>window.close();</script>");
        }

        protected void btnUpload_Click(object sender, EventArgs e)
        {
            // With no file chosen nothing is written, so the popup stays open.
            if (uploader.FileBytes.Length == 0 || string.IsNullOrEmpty(uploader.FileName))
                return;

            // Only the width and height are needed; the bitmap is disposed before anything is
            // saved.
            var oImage = new Bitmap(uploader.FileContent);

            var miniature = Resizer.GetMiniature(oImage.Width, oImage.Height);
            oImage.Dispose();

            SPSecurity.RunWithElevatedPrivileges(delegate()
            {
                var guid = Guid.NewGuid();
                // Opened from the site ID inside the elevated block so that the objects reached
                // through it carry the elevated identity.
                var elevatedSite = new SPSite(Site.ID);
                SPPictureLibrary Library = null;
                // try get the Picture List
                try
                {
                    // Any exception from this lookup is taken to mean the library is missing, and
                    // the catch block creates it, hidden from the quick launch.
                    Library = (SPPictureLibrary)elevatedSite.RootWeb.Lists["Image Picker Picture List"];
                }
                catch
                {
                    // Create the List
                    var id = elevatedSite.RootWeb.Lists.Add("Image Picker Picture List", SPUtility.GetLocalizedString("$Resources:ListDescription", "ImagePicker", SPContext.Current.Web.Language), SPListTemplateType.PictureLibrary);
                    Library = (SPPictureLibrary)elevatedSite.RootWeb.Lists[id];
                    Library.OnQuickLaunch = false;
                    Library.Update();
                }

                // A fresh GUID plus the original extension forms the name, so each upload gets its
                // own file; overwrite is on.
                var file = Library.RootFolder.Files.Add(guid + System.IO.Path.GetExtension(uploader.FileName), uploader.FileBytes, true);
                file.Update();

                // Encoded because both values go inside quoted script strings; a missing value
                // becomes an empty string.
                var imageId = SPHttpUtility.EcmaScriptStringLiteralEncode(Page.Request.QueryString["GUID"] ?? string.Empty);
                var pathId = SPHttpUtility.EcmaScriptStringLiteralEncode(Page.Request.QueryString["path"] ?? string.Empty);
                var fileUrl = SPHttpUtility.EcmaScriptStringLiteralEncode(Library.ParentWeb.Site.Url + "/" + file.Url);

                // Sizes come from the miniature, so an 800 by 600 photo is shown at 200px by
                // 150px.
                Page.Response.Write(@"<script language='javascript'>
                                        opener.document.getElementById('" + imageId + @"').src = '" + fileUrl + @"';
                                        opener.document.getElementById('" + imageId + @"').style.visibility = 'visible';
                                        opener.document.getElementById('" + imageId + @"').style.width = '" + miniature.Width + @"px';
                                        opener.document.getElementById('" + imageId + @"').style.height = '" + miniature.Height + @"px';
                                        opener.document.getElementById('" + pathId + @"').value = '" + fileUrl + @"'
                                        window.close();
                                      </script>");
                elevatedSite.Dispose();
            });
        }
    }
}
