<%@ Control Language="C#" Inherits="Cylaro.TimerJobManager.ScheduleControls.SPMinuteScheduleControl" %>
Every
<asp:TextBox ID="IntervalTextBox" runat="server" Columns="2" /><asp:RequiredFieldValidator ID="IntervalTextBoxRequired" runat="server" ControlToValidate="IntervalTextBox" Text="*" /><asp:RangeValidator ID="IntervalTextBoxRangeValidator" runat="server" ControlToValidate="IntervalTextBox" Type="Integer" MinimumValue="1" MaximumValue="59" Text="1-59" />
minutes, starting between second
<asp:TextBox ID="BeginSecondTextBox" runat="server" Columns="2" /><asp:RequiredFieldValidator ID="BeginSecondTextBoxRequired" runat="server" ControlToValidate="BeginSecondTextBox" Text="*" /><asp:RangeValidator ID="BeginSecondTextBoxRangeValidator" runat="server" ControlToValidate="BeginSecondTextBox" Type="Integer" MinimumValue="0" MaximumValue="59" Text="0-59" />
and second
<asp:TextBox ID="EndSecondTextBox" runat="server" Columns="2" /><asp:RequiredFieldValidator ID="EndSecondTextBoxRequired" runat="server" ControlToValidate="EndSecondTextBox" Text="*" /><asp:RangeValidator ID="EndSecondTextBoxRangeValidator" runat="server" ControlToValidate="EndSecondTextBox" Type="Integer" MinimumValue="0" MaximumValue="59" Text="0-59" />
