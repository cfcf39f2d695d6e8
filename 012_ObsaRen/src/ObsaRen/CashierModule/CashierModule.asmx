<%@ WebService Language="C#" CodeBehind="CashierModule.asmx.cs" Class="ObsaRen.CashierModule.CashierModule" %>
