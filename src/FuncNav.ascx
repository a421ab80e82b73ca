<%@ Control Language="c#" Codebehind="FuncNav.aspx.cs" AutoEventWireup="false" Inherits="XpGridFrame.FuncNav" %>
