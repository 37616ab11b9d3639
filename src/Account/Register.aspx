<%@ Page Language="C#" Inherits="ConnexionAPIWEB.Account.Register" %>
<form runat="server">
  <asp:CreateUserWizard ID="RegisterUser" runat="server" OnCreatedUser="RegisterUser_CreatedUser">
    <WizardSteps>
      <asp:CreateUserWizardStep ID="RegisterUserWizardStep" runat="server" />
    </WizardSteps>
  </asp:CreateUserWizard>
</form>
