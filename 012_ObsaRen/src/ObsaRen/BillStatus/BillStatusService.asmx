<%@ WebService Language="C#" CodeBehind="BillStatusService.asmx.cs" Class="ObsaRen.BillStatus.BillStatusService" %>
