<%@ Application Inherits="GaldaFen.Site.MvcApplication" Language="C#" %>
