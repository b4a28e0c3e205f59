<%@ Page Language="C#" %>
<html><body>No reports here.</body></html>
