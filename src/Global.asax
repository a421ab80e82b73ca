<%@ Application Codebehind="Global.asax.cs" Inherits="XpGridFrame.Global" %>
