<%@ Page Language="C#" Inherits="Cylaro.TimerJobManager.JobEdit" %>
<%@ Register TagPrefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<!DOCTYPE html>
<html>
<head>
    <title>Timer Job Definition</title>
</head>
<body>
    <form runat="server">
        <h2>Timer Job Definition</h2>
        <p><asp:Literal ID="ErrorMessageLiteral" runat="server" /></p>
        <table>
            <tr><td>Class name</td><td><asp:TextBox ID="JobClassNameTextBox" runat="server" Width="400px" /></td></tr>
            <tr><td>Name</td><td><asp:TextBox ID="JobNameTextBox" runat="server" Width="400px" /></td></tr>
            <tr><td>Lock type</td><td><asp:DropDownList ID="JobLockTypeDdl" runat="server" /></td></tr>
            <tr><td>Disabled</td><td><asp:CheckBox ID="DisabledCheckBox" runat="server" /></td></tr>
        </table>
        <SharePoint:InputFormSection ID="CustomPropertiesSection" runat="server" Title="Properties" Visible="false">
            <asp:PlaceHolder ID="CustomPropertiesPlaceHolder" runat="server" />
        </SharePoint:InputFormSection>
        <SharePoint:InputFormSection ID="ScheduleSection" runat="server" Title="Schedule" Visible="false">
            <SharePoint:InputFormRadioButtonList ID="ScheduleTypeList" runat="server" RepeatDirection="Horizontal">
                <asp:ListItem Value="SPOneTimeSchedule" Text="One time" Selected="True" />
                <asp:ListItem Value="SPMinuteSchedule" Text="Minutes" />
                <asp:ListItem Value="SPHourlySchedule" Text="Hourly" />
                <asp:ListItem Value="SPDailySchedule" Text="Daily" />
                <asp:ListItem Value="SPWeeklySchedule" Text="Weekly" />
                <asp:ListItem Value="SPMonthlySchedule" Text="Monthly" />
                <asp:ListItem Value="SPYearlySchedule" Text="Yearly" />
            </SharePoint:InputFormRadioButtonList>
            <asp:Panel ID="SchedulePanel" runat="server" />
        </SharePoint:InputFormSection>
        <p>
            <asp:Button ID="NextButton" runat="server" Text="Next" OnClick="NextButton_OnClick" />
            <asp:Button ID="SaveJobButton" runat="server" Text="Save" OnClick="SaveJobButton_OnClick" Visible="false" />
            <asp:Button ID="DeleteJobButton" runat="server" Text="Delete" OnClick="DeleteJobButton_OnClick" Visible="false" CausesValidation="false" />
            <asp:Button runat="server" Text="Cancel" OnClick="CancelButton_OnClick" CausesValidation="false" />
        </p>
    </form>
</body>
</html>
