<%@ WebService Language="C#" Class="Lanvatro.B2B.UI.login1" %>
