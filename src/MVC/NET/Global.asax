<%@ Application Codebehind="Global.asax.cs" Inherits="NORLENIA.MVC.NET.MvcApplication" Language="C#" %>
