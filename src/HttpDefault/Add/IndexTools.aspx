<%@ Page Language="C#" AutoEventWireup="true" Inherits="HttpDefault.Add.IndexTools" %>
<!-- #include file="IndexTools.inc" -->
