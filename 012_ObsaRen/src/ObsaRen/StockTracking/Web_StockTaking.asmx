<%@ WebService Language="C#" CodeBehind="Web_StockTaking.asmx.cs" Class="ObsaRen.StockTracking.Stocktaking" %>
