<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SaveText.aspx.cs" Inherits="EvneRo.SaveText" %>
