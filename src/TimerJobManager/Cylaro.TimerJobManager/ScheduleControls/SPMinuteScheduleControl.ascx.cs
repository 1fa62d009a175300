/*
 * Edits an SPMinuteSchedule through begin second, end second and interval boxes, converting
 * between text and ints with int.Parse and the d2 format. The d2 format pads only up to two
 * digits, so an interval of 5 shows as "05" and an interval of 120 stays "120".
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
    public partial class SPMinuteScheduleControl : SPScheduleControl
    {
        /// <summary>
        /// Gets or sets the schedule.
        /// </summary>
        /// <value>The schedule.</value>
        public override SPSchedule Schedule
        {
            get
            {
                // Built fresh from the boxes; int.Parse throws on empty text, so callers read it
                // only after validation passes.
                SPMinuteSchedule schedule = new SPMinuteSchedule();
                schedule.BeginSecond = int.Parse(BeginSecondTextBox.Text);
                schedule.EndSecond = int.Parse(EndSecondTextBox.Text);
                schedule.Interval = int.Parse(IntervalTextBox.Text);

                return schedule;
            }
            set
            {
                // A schedule of another type, or null, throws here or on the next line.
                SPMinuteSchedule schedule = (SPMinuteSchedule)value;

                BeginSecondTextBox.Text = schedule.BeginSecond.ToString("d2");
                EndSecondTextBox.Text = schedule.EndSecond.ToString("d2");
                IntervalTextBox.Text = schedule.Interval.ToString("d2");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
