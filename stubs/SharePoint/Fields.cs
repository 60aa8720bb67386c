// Stand-in for SharePoint's fields: columns are made from the field type definitions in the hive's TEMPLATE/XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebControls;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Builds list columns from the hive's fldtypes*.xml definitions. CreateNewField finds the
    /// FieldType whose TypeName matches and instantiates its FieldTypeClass with the collection,
    /// type name and display name. The display name becomes InternalName.
    /// </summary>
    public abstract class SPField
    {
        protected SPField(SPFieldCollection fields, string fieldName)
        {
            Id = Guid.NewGuid();
            InternalName = fieldName;
            ParentList = fields.List;
        }

        public Guid Id { get; private set; }
        public SPList ParentList { get; private set; }
        public string InternalName { get; private set; }
        public bool Required { get; set; }

        public virtual string GetValidatedString(object value)
        {
            return Convert.ToString(value);
        }

        public abstract BaseFieldControl FieldRenderingControl { get; }
    }

    public abstract class SPFieldText : SPField
    {
        protected SPFieldText(SPFieldCollection fields, string fieldName) : base(fields, fieldName)
        {
        }

        protected SPFieldText(SPFieldCollection fields, string typeName, string displayName) : base(fields, displayName)
        {
        }
    }

    public class SPFieldCollection : List<SPField>
    {
        internal SPList List;

        public SPField this[Guid id] { get { return Find(field => field.Id == id); } }

        // Creates the FieldTypeClass that the fldtypes*.xml file of typeName names.
        public SPField CreateNewField(string typeName, string displayName)
        {
            var fieldTypes = Directory.GetFiles(SPUtility.GetGenericSetupPath(Path.Combine("TEMPLATE", "XML")), "fldtypes*.xml")
                .SelectMany(file => XDocument.Load(file).Root.Elements("FieldType"))
                .Select(fieldType => fieldType.Elements("Field").ToDictionary(field => (string)field.Attribute("Name"), field => field.Value));
            var fieldTypeClass = Type.GetType(fieldTypes.First(fieldType => fieldType["TypeName"] == typeName)["FieldTypeClass"], true);
            return (SPField)Activator.CreateInstance(fieldTypeClass, this, typeName, displayName);
        }
    }

    public class SPFieldValidationException : Exception
    {
        public SPFieldValidationException(string message) : base(message)
        {
        }
    }
}
