<%@ Application Language="C#" Inherits="Lanvatro.B2B.UI.Global" %>
