<%@ Page Language="C#" AutoEventWireup="true" Inherits="Lanvatro.B2B.UI.Default" %>
