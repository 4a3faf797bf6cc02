<%@ Application Language="C#" Inherits="DotNetNuke.Hosting.SiteApplication" %>
