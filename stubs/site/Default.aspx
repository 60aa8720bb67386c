<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Microsoft.SharePoint" %>
<%@ Import Namespace="Microsoft.SharePoint.WebControls" %>
<script runat="server">
    // Stand-in host: SharePoint's item form for one item of a list with two image columns.
    static readonly SPList List = CreateList();
    readonly List<BaseFieldControl> controls = new List<BaseFieldControl>();

    static SPList CreateList()
    {
        var web = SPContext.Current.Web;
        var list = web.Lists[web.Lists.Add("Itens", string.Empty, SPListTemplateType.GenericList)];
        var required = list.Fields.CreateNewField("ImageField", "Foto");
        required.Required = true;
        list.Fields.Add(required);
        list.Fields.Add(list.Fields.CreateNewField("ImageField", "Logo"));
        list.AddItem();
        return list;
    }

    protected override void OnInit(EventArgs e)
    {
        SPContext.Current.List = List;
        SPContext.Current.ListItem = List.GetItemById(1);
        foreach (var field in List.Fields)
        {
            var control = field.FieldRenderingControl;
            controls.Add(control);
            fields.Controls.Add(new LiteralControl("<h3>" + field.InternalName + (field.Required ? " *" : "") + "</h3>"));
            fields.Controls.Add(control);
        }
        base.OnInit(e);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (var control in controls)
                control.UpdateFieldValueInItem();
            SPContext.Current.ListItem.Update();
        }
        catch (SPFieldValidationException ex)
        {
            message.Text = ex.Message;
            return;
        }
        Response.Redirect(Request.RawUrl);
    }
</script>
<html>
<body>
    <form runat="server">
        <asp:PlaceHolder ID="fields" runat="server" />
        <p><asp:Label ID="message" runat="server" ForeColor="Red" /></p>
        <asp:Button ID="btnSave" runat="server" Text="Salvar" OnClick="btnSave_Click" />
    </form>
</body>
</html>
