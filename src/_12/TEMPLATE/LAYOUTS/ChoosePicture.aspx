<%@ Page Language="C#" Inherits="ImageField.ChoosePicture, ImageField" %>
<html>
<body>
    <form runat="server" enctype="multipart/form-data">
        <asp:FileUpload ID="uploader" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="OK" OnClick="btnUpload_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancelar" OnClick="btnCancel_Click" />
    </form>
</body>
</html>
