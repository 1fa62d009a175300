<%@ Page Language="C#" Inherits="Cylaro.TimerJobManager.ManageTimerJobs" %>
<%@ Register TagPrefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<%@ Import Namespace="Microsoft.SharePoint.Administration" %>
<!DOCTYPE html>
<html>
<head>
    <title>Timer Job Definitions</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Timer Job Definitions</h2>
        <p>View: <a href="?View=All">All</a> | <a href="?View=Service">Service</a> | <a href="?View=Web">Web application</a></p>
        <p>
            <SharePoint:WebApplicationSelector ID="WebApplicationSelector" runat="server" />
            <SharePoint:ServiceSelector ID="ServiceSelector" runat="server" />
        </p>
        <table>
            <tr><th>Title</th><th>Schedule type</th><th>Disabled</th></tr>
            <% foreach (SPJobDefinition job in JobDefinitions) { %>
            <tr>
                <td><a href="JobEdit.aspx?JobId=<%= job.Id %>"><%= HttpUtility.HtmlEncode(job.Name) %></a></td>
                <td><%= job.Schedule.GetType().Name %></td>
                <td><%= job.IsDisabled ? "Yes" : "No" %></td>
            </tr>
            <% } %>
        </table>
        <p>
            <asp:Label ID="AddJobLabel" runat="server" Text="Choose a web application or a service to add a job to it." />
            <asp:HyperLink ID="AddJobLink" runat="server" Text="Add job" />
        </p>
    </form>
</body>
</html>
