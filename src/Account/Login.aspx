<%@ Page Language="C#" Inherits="ConnexionAPIWEB.Account.Login" %>
<form runat="server">
  <asp:Login ID="LoginUser" runat="server" />
  <asp:HyperLink ID="RegisterHyperLink" runat="server" Text="Register" />
</form>
