namespace Cylaro.TimerJobManager.ScheduleControls
{
    public partial class SPMinuteScheduleControl
    {
        protected global::System.Web.UI.WebControls.TextBox BeginSecondTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator BeginSecondTextBoxRequired;
        protected global::System.Web.UI.WebControls.RangeValidator BeginSecondTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.TextBox EndSecondTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator EndSecondTextBoxRequired;
        protected global::System.Web.UI.WebControls.RangeValidator EndSecondTextBoxRangeValidator;
        protected global::System.Web.UI.WebControls.TextBox IntervalTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator IntervalTextBoxRequired;
        protected global::System.Web.UI.WebControls.RangeValidator IntervalTextBoxRangeValidator;
    }
}
