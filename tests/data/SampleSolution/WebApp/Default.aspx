<%@ Page Language="C#" %>
<%@ Register TagPrefix="tr" Namespace="Telerik.Reporting" Assembly="Telerik.Reporting, Version=10.0.0.0, Culture=neutral, PublicKeyToken=a9d7983dfcc261be" %>
<%@ Assembly Name="Telerik.Reporting, Version=10.0.0.0, Culture=neutral, PublicKeyToken=a9d7983dfcc261be" %>
<html><body><tr:ReportBook runat="server" /></body></html>
