namespace Cylaro.TimerJobManager.ScheduleControls
{
    public partial class SPOneTimeScheduleControl
    {
        protected global::System.Web.UI.WebControls.HiddenField BeginDateHiddenField;
        protected global::System.Web.UI.WebControls.TextBox BeginHourTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BeginHourTextBoxRequired;
        protected global::System.Web.UI.WebControls.TextBox BeginMinuteTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BeginMinuteTextBoxRequired;
        protected global::System.Web.UI.WebControls.TextBox BeginSecondTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BeginSecondTextBoxRequired;
        protected global::System.Web.UI.WebControls.RangeValidator BeginHourTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.RangeValidator BeginMinuteTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.RangeValidator BeginSecondTextBoxRangeValidator;
    }
}
