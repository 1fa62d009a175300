namespace Cylaro.TimerJobManager
{
    public partial class JobEdit
    {
        protected global::System.Web.UI.WebControls.Button DeleteJobButton;
        protected global::System.Web.UI.WebControls.Button SaveJobButton;
        protected global::System.Web.UI.WebControls.Button NextButton;
        protected global::System.Web.UI.WebControls.TextBox JobClassNameTextBox;
        protected global::System.Web.UI.WebControls.TextBox JobNameTextBox;
        protected global::System.Web.UI.WebControls.DropDownList JobLockTypeDdl;
        protected global::System.Web.UI.WebControls.Literal ErrorMessageLiteral;
        protected global::System.Web.UI.WebControls.Panel SchedulePanel;
        protected global::System.Web.UI.WebControls.RadioButtonList ScheduleTypeList;
        protected global::System.Web.UI.WebControls.Panel BeginTimePanel;
        protected global::System.Web.UI.WebControls.TextBox BeginHourTextBox;
        protected global::System.Web.UI.WebControls.TextBox BeginMinuteTextBox;
        protected global::System.Web.UI.WebControls.CheckBox DisabledCheckBox;
        protected global::Microsoft.SharePoint.WebControls.InputFormSection CustomPropertiesSection;
        protected global::Microsoft.SharePoint.WebControls.InputFormSection ScheduleSection;
        protected global::System.Web.UI.WebControls.PlaceHolder CustomPropertiesPlaceHolder;
    }
}
