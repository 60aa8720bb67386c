// Stand-in for SharePoint's web controls: the field control base and the _layouts page base.
using System;
using System.Web.UI;

namespace Microsoft.SharePoint.WebControls
{
    // A naming container, as SharePoint's is: its children's client ids and unique names differ.
    public abstract class BaseFieldControl : Control, INamingContainer
    {
        public string FieldName { get; set; }

        public SPField Field { get { return SPContext.Current.Fields.Find(field => field.InternalName == FieldName); } }

        public virtual object ItemFieldValue
        {
            get { return SPContext.Current.ListItem[FieldName]; }
            set { SPContext.Current.ListItem[FieldName] = value; }
        }

        // Children exist by the end of Load, so a posted value is read back before a save.
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            EnsureChildControls();
        }

        // The control's own setter says where its value comes from.
        public void UpdateFieldValueInItem()
        {
            ItemFieldValue = ItemFieldValue;
        }
    }

    public class LayoutsPageBase : Page
    {
        public new SPSite Site { get { return SPContext.Current.Site; } }
    }
}
