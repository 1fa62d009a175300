/*
 * Edits an SPDailySchedule as six text boxes for the begin and end hour, minute and second. The
 * setter writes each value with at least two digits, e.g. hour 7 becomes "07", and the getter
 * parses the boxes back into a new schedule object. JobEdit sets Schedule only on the first
 * request and reads it on Save after page validation, because int.Parse throws on empty or
 * non-numeric text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Microsoft.SharePoint;
using Microsoft.SharePoint.ApplicationPages;

namespace Cylaro.TimerJobManager.ScheduleControls
{
    public partial class SPDailyScheduleControl : SPScheduleControl
    {
        /// <summary>
        /// Gets or sets the schedule.
        /// </summary>
        /// <value>The schedule.</value>
        public override SPSchedule Schedule
        {
            get
            {
                // A new object on each call; nothing is kept from the schedule that was set.
                SPDailySchedule schedule = new SPDailySchedule();
                schedule.BeginHour = int.Parse(BeginHourTextBox.Text);
                schedule.BeginMinute = int.Parse(BeginMinuteTextBox.Text);
                schedule.BeginSecond = int.Parse(BeginSecondTextBox.Text);
                schedule.EndHour = int.Parse(EndHourTextBox.Text);
                schedule.EndMinute = int.Parse(EndMinuteTextBox.Text);
                schedule.EndSecond = int.Parse(EndSecondTextBox.Text);

                return schedule;
            }
            set
            {
                // Direct cast: a schedule of any other type throws InvalidCastException, and a
                // null one fails on the first property read.
                SPDailySchedule schedule = (SPDailySchedule)value;

                BeginHourTextBox.Text = schedule.BeginHour.ToString("d2");
                BeginMinuteTextBox.Text = schedule.BeginMinute.ToString("d2");
                BeginSecondTextBox.Text = schedule.BeginSecond.ToString("d2");
                EndHourTextBox.Text = schedule.EndHour.ToString("d2");
                EndMinuteTextBox.Text = schedule.EndMinute.ToString("d2");
                EndSecondTextBox.Text = schedule.EndSecond.ToString("d2");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
