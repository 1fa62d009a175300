namespace Cylaro.TimerJobManager.ScheduleControls
{
    public partial class SPDailyScheduleControl
    {
        protected global::System.Web.UI.WebControls.TextBox BeginHourTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BeginHourTextBoxRequired;
        protected global::System.Web.UI.WebControls.TextBox BeginMinuteTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BeginMinuteTextBoxRequired;
        protected global::System.Web.UI.WebControls.TextBox BeginSecondTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BeginSecondTextBoxRequired;
        protected global::System.Web.UI.WebControls.RangeValidator BeginHourTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.RangeValidator BeginMinuteTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.RangeValidator BeginSecondTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.TextBox EndHourTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator EndHourTextBoxRequired;
        protected global::System.Web.UI.WebControls.TextBox EndMinuteTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator EndMinuteTextBoxRequired;
        protected global::System.Web.UI.WebControls.TextBox EndSecondTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator EndSecondTextBoxRequired;
        protected global::System.Web.UI.WebControls.RangeValidator EndHourTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.RangeValidator EndMinuteTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.RangeValidator EndSecondTextBoxRangeValidator;
    }
}
