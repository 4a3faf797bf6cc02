<%@ Application Language="C#" Inherits="DotNetNuke.Hosting.SiteApplication" %>
<%-- Stand-in for DNN's Global.asax: starts the stand-in host (see Hosting/SiteApplication.cs). --%>
