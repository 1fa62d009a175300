/*
 * Edits an SPOneTimeSchedule as a date kept in a hidden field plus hour, minute and second boxes.
 * The setter splits the schedule's Time into a yyyy-MM-dd date and two-digit time parts; the
 * getter joins them as "date hour:minute:second" and parses that with DateTime.Parse.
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
    public partial class SPOneTimeScheduleControl : SPScheduleControl
    {
        /// <summary>
        /// Gets or sets the schedule.
        /// </summary>
        /// <value>The schedule.</value>
        public override SPSchedule Schedule
        {
            get
            {
                // With an empty date field the string holds only a time, which DateTime.Parse
                // places on the current date; text it cannot parse throws FormatException.
                DateTime beginDateTime = DateTime.Parse(BeginDateHiddenField.Value + " " + BeginHourTextBox.Text + ":" + BeginMinuteTextBox.Text + ":" + BeginSecondTextBox.Text);
                return new SPOneTimeSchedule(beginDateTime);
            }
            set
            {
                // A schedule of any other type throws InvalidCastException here.
                SPOneTimeSchedule schedule = (SPOneTimeSchedule)value;

                BeginDateHiddenField.Value = schedule.Time.ToString("yyyy-MM-dd");
                BeginHourTextBox.Text = schedule.Time.Hour.ToString("d2");
                BeginMinuteTextBox.Text = schedule.Time.Minute.ToString("d2");
                BeginSecondTextBox.Text = schedule.Time.Second.ToString("d2");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
