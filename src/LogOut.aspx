<%@ Page language="c#" Codebehind="LogOut.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.LogOut" %>
