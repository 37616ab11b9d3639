<%@ Page Language="C#" Inherits="ConnexionAPIWEB.Account.ChangePasswordSuccess" %>
<p>Your password has been changed.</p>
