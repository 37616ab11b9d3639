<%@ Application Inherits="ConnexionAPIWEB.Global" %>
