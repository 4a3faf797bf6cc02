<%@ WebService Language="C#" Class="AlteLor.Modules.AlviFen.WebService.AreaWebService" %>
