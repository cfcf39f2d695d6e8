<%@ WebService Language="C#" CodeBehind="itempicking.asmx.cs" Class="ObsaRen.ItemPicking.Itempicking" %>
