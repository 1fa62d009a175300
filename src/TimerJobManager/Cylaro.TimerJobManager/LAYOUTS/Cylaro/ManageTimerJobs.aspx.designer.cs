namespace Cylaro.TimerJobManager
{
    public partial class ManageTimerJobs
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label AddJobLabel;
        protected global::System.Web.UI.WebControls.HyperLink AddJobLink;
    }
}
