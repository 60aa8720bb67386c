/*
 * Defines a text field type that stores an image URL, rejects an empty value only when the field
 * is required, and renders through ImageFieldControl.
 */
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint;

namespace ImageField
{
    public class ImageField : SPFieldText
    {
        public ImageField(SPFieldCollection fields, string fieldName) : base(fields, fieldName)
        {
        }

        public ImageField(SPFieldCollection fields, string typeName, string displayName)
            : base(fields, typeName, displayName)
        {
        }

        /// <summary>
        /// A non-string value becomes null through the cast and is handled like an empty one: a
        /// required field throws a localized validation error, otherwise an empty string is stored.
        /// </summary>
        public override string GetValidatedString(object value)
        {
            var val = value as string;

            if (string.IsNullOrEmpty(val))
                if (IsFieldRequired())
                    throw new SPFieldValidationException(SPUtility.GetLocalizedString("$Resources:EmptyField", "ImagePicker", ParentList.ParentWeb.Language));
                else
                    return string.Empty;

            return val;
        }

        private bool IsFieldRequired()
        {
            return Required;
        }

        public override BaseFieldControl FieldRenderingControl
        {
            get 
            {
                var result = new ImageFieldControl(this);
                // Binds the control to this field by its internal name.
                result.FieldName = this.InternalName;

                return result;
            }
        }
    }
}
