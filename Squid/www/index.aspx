<%@ Page Language="C#" %>
<% Response.Redirect("index.html" + Request.Url.Query); %>
