<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Not available</title></head>
<body>
<h1>Not available</h1>
<p>The page you asked for is not here. <a href="index.html">Back to the levels</a></p>
<p><%= Server.HtmlEncode(Request.QueryString["message"] ?? "") %></p>
</body>
</html>
