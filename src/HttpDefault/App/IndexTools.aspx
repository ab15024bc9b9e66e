<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.App.IndexTools" %>
<!-- #include file="../Add/IndexTools.inc" -->
