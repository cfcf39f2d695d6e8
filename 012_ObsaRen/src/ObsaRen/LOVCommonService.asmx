<%@ WebService Language="C#" CodeBehind="../Calleria/LOVCommonService.asmx.cs" Class="Calleria.LOVCommonService" %>
