<%@ Control Language="C#" AutoEventWireup="true" Inherits="ViewBillItemDetails" %>

