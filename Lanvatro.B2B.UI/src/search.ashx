<%@ WebHandler Language="C#" Class="Lanvatro.B2B.UI.AutocompleteModel" %>
