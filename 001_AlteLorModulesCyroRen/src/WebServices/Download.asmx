<%@ WebService Language="C#" CodeBehind="Download.asmx.cs" Class="AlteLor.Modules.CyroRen.WebServices.Download" %>
