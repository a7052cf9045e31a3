<%@ Application Language="C#" Inherits="WebFormsSite.Global, WebFormsSite" %>
