<%@ WebHandler Language="C#" Class="downloadhandler" %>
