/*
 * Abstract user-control base that lets a page read or assign a schedule without knowing the
 * concrete editor.
 */
using Microsoft.SharePoint;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Cylaro.TimerJobManager.ScheduleControls
{
    public abstract class SPScheduleControl : UserControl
    {
        public abstract SPSchedule Schedule
        {
            get;
            set;
        }
    }
}
