<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebFormsSite.MailingPageTemplate, WebFormsSite" %>
<!DOCTYPE html>
<html>
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title><%: CurrentPage.Subject %></title>
</head>
<body>
    <h1><%: CurrentPage.PageName %></h1>
    <%= CurrentPage.HTMLBody %>
</body>
</html>
