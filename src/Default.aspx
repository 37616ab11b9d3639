<%@ Page Language="C#" Inherits="ConnexionAPIWEB.connexionAutomate" %>
<form runat="server">
  <asp:ScriptManager runat="server" EnablePageMethods="true" />
  <p><%= erreur %></p>
  <p>MB0: <span id="mb0"><%= connexionError == 0 ? data.ToString() : "" %></span></p>
  <input type="button" value="Connect" onclick="PageMethods.connect()" />
  <input type="button" value="Read" onclick="PageMethods.readmemo(function (value) { document.getElementById('mb0').innerHTML = value; })" />
</form>
