<%@ Application Inherits="Music_Store.MvcApplication" Language="C#" %>
