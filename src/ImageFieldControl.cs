/*
 * Renders the edit form for the image field: a hidden field holding the image URL, links that open
 * the upload popup and clear the image, and the image itself. Server and browser code meet through
 * script variables path, width and height suffixed with the field ID. hfPath_Load writes them into
 * the response during load, ahead of the rendered controls, and the script added last applies them
 * to the image. The popup writes back to the image element and the hidden field by their ids.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;

namespace ImageField
{
    public class ImageFieldControl : BaseFieldControl
    {
        /// <summary>
        /// Carries the image URL to and from the browser; its posted value becomes the field value.
        /// </summary>
        private HiddenField hfPath;

        public ImageFieldControl(ImageField parentField)
        {
        }

        /// <summary>
        /// The setter ignores the assigned value and stores the hidden field's current value
        /// instead.
        /// </summary>
        public override object ItemFieldValue
        {
            get
            {
                return base.ItemFieldValue;
            }
            set
            {
                base.ItemFieldValue = hfPath.Value;
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // Used as "N", 32 hex digits without hyphens, to suffix script names, and in default
            // hyphenated form as the image element's id.
            var guid = this.Field.Id;

            hfPath = new HiddenField();
            // The field ID in the control ID keeps hidden fields apart when a form has several
            // image fields.
            hfPath.ID = "hfPath" + guid;

            if (ItemFieldValue != null)
                hfPath.Value = (string)ItemFieldValue;

            hfPath.Load += new EventHandler(hfPath_Load);

            // deleteImage resets the image to the 128px placeholder and empties the hidden field,
            // so saving then stores an empty value that ImageField validates.
            var script = string.Format(@"<script language='javascript'>
                                            function deleteImage{0}(hfPath) {{
                                                path{0} = '_layouts/images/nopic.png';
                                                width{0} = '128px';
                                                height{0} = '128px';
                                                document.getElementById('{1}').src = path{0};
                                                document.getElementById('{1}').style.width = width{0};
                                                document.getElementById('{1}').style.height = height{0};
                                                document.getElementById(hfPath).value = '';
                                            }}
                                          </script>", guid.ToString("N"), guid);

            this.Controls.Add(new LiteralControl(script));
            this.Controls.Add(hfPath);

            // Both the text link and the image open the popup, passing the image id as GUID and
            // the hidden field's client ID as path so the popup can update them.
            this.Controls.Add(new LiteralControl(string.Format(@"<span style='cursor:pointer;' class='ms-toolbar' onclick='javascript:window.open(""{0}"", ""ChoosePicture"", ""menubar=no, status=no, width=280, height=50"");'>{1}</span><br />
                                                            <span style='cursor:pointer;' class='ms-toolbar' onclick='javascript:deleteImage{2}(""{3}"");'>{4}</span><br /><br />
                                                            <img style='cursor:pointer;' id='{5}' src='' onclick='javascript:window.open(""{0}"", ""ChoosePicture"", ""menubar=no, status=no, width=280, height=50"");' /><br />", 
                                                            SPContext.Current.Web.Url + "/_layouts/ChoosePicture.aspx?GUID=" + guid + "&path=" + hfPath.ClientID,
                                                            SPUtility.GetLocalizedString("$Resources:ChoosePicture", "ImagePicker", SPContext.Current.Web.Language),
                                                            guid.ToString("N"),
                                                            hfPath.ClientID,
                                                            SPUtility.GetLocalizedString("$Resources:DeleteImage", "ImagePicker", SPContext.Current.Web.Language),
                                                            guid)));

            // Runs after the image is in the page and copies the variables written by hfPath_Load
            // onto it.
            this.Controls.Add(new LiteralControl(string.Format(@"<script language=""javascript"">
                                                                document.getElementById('{0}').src = path{1};
                                                                document.getElementById('{0}').style.width = width{1};
                                                                document.getElementById('{0}').style.height = height{1};
                                                           </script>", guid, guid.ToString("N"))));
        }

        /// <summary>
        /// Chooses what the image shows: a stored URL whose file is found in the picture library
        /// gets its scaled size, while a missing file or an empty value gets the 128px placeholder.
        /// </summary>
        private void hfPath_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(hfPath.Value))
            {
                var Library = (SPPictureLibrary)SPContext.Current.Site.RootWeb.Lists["Image Picker Picture List"];
                var Query = new SPQuery();
                // Matches on the file name after the last slash, XML-escaped for the CAML query;
                // for a URL ending in /abc.png the name is abc.png.
                Query.Query = string.Format(@"<Where><Eq><FieldRef Name='FileLeafRef' /><Value Type='Text'>{0}</Value></Eq></Where>", System.Security.SecurityElement.Escape(hfPath.Value.Substring(hfPath.Value.LastIndexOf("/") + 1)));

                var items = Library.GetItems(Query);

                if (items.Count > 0)
                {
                    var item = items[0];

                    // ImageWidth and ImageHeight are parsed as integers and scaled the same way
                    // the popup scales a new upload.
                    var miniature = Resizer.GetMiniature(int.Parse(item["ImageWidth"].ToString()), int.Parse(item["ImageHeight"].ToString()));

                    Page.Response.Write(string.Format(@"<script language='javascript'>
                                                            var path{0} = '{1}';
                                                            var width{0} = '{2}px';
                                                            var height{0} = '{3}px';
                                                        </script>", this.Field.Id.ToString("N"), SPHttpUtility.EcmaScriptStringLiteralEncode(hfPath.Value), miniature.Width, miniature.Height));

                }
                else
                    Page.Response.Write(string.Format(@"<script language='javascript'>
                                                          var path{0} = '_layouts/images/nopic.png';
                                                          var width{0} = '128px';
                                                          var height{0} = '128px';
                                                       </script>", this.Field.Id.ToString("N")));

            }
            else
                Page.Response.Write(string.Format(@"<script language='javascript'>
                                                      var path{0} = '_layouts/images/nopic.png';
                                                      var width{0} = '128px';
                                                      var height{0} = '128px';
                                                   </script>", this.Field.Id.ToString("N")));
    }
    }
}
