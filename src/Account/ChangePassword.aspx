<%@ Page Language="C#" Inherits="ConnexionAPIWEB.Account.ChangePassword" %>
<form runat="server">
  <asp:ChangePassword ID="ChangeUserPassword" runat="server" SuccessPageUrl="ChangePasswordSuccess.aspx"
    OnChangedPassword="ChangeUserPassword_ChangedPassword" />
</form>
