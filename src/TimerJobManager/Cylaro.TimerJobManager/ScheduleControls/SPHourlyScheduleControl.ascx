<%@ Control Language="C#" Inherits="Cylaro.TimerJobManager.ScheduleControls.SPHourlyScheduleControl" %>
Every hour, starting between minute
<asp:TextBox ID="BeginMinuteTextBox" runat="server" Columns="2" /><asp:RequiredFieldValidator ID="BeginMinuteTextBoxRequired" runat="server" ControlToValidate="BeginMinuteTextBox" Text="*" /><asp:RangeValidator ID="BeginMinuteTextBoxRangeValidator" runat="server" ControlToValidate="BeginMinuteTextBox" Type="Integer" MinimumValue="0" MaximumValue="59" Text="0-59" />
and minute
<asp:TextBox ID="EndMinuteTextBox" runat="server" Columns="2" /><asp:RequiredFieldValidator ID="EndMinuteTextBoxRequired" runat="server" ControlToValidate="EndMinuteTextBox" Text="*" /><asp:RangeValidator ID="EndMinuteTextBoxRangeValidator" runat="server" ControlToValidate="EndMinuteTextBox" Type="Integer" MinimumValue="0" MaximumValue="59" Text="0-59" />
