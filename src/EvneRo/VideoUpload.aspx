<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VideoUpload.aspx.cs" Inherits="EvneRo.VideoUpload" %>
