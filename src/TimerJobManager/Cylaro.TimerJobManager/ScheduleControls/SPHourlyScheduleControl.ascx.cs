/*
 * Maps a SharePoint hourly schedule to and from two text boxes that hold the begin and end minute
 * within each hour. Reading Schedule builds a fresh schedule from the box text, and assigning it
 * writes the stored minutes back into the boxes.
 */
using System;
using Microsoft.SharePoint;
using System.Web.UI.WebControls;

namespace Cylaro.TimerJobManager.ScheduleControls
{
    public class SPHourlyScheduleControl : SPScheduleControl
    {
        protected TextBox BeginMinuteTextBox;
        protected RequiredFieldValidator BeginMinuteTextBoxRequired;
        protected RangeValidator BeginMinuteTextBoxRangeValidator;
        protected TextBox EndMinuteTextBox;
        protected RequiredFieldValidator EndMinuteTextBoxRequired;
        protected RangeValidator EndMinuteTextBoxRangeValidator;

        public override SPSchedule Schedule
        {
            get
            {
                SPHourlySchedule schedule = new SPHourlySchedule();
                // Int32.Parse throws a FormatException on empty or non-numeric text, so both boxes
                // must hold digits before the getter runs.
                schedule.BeginMinute = Int32.Parse(this.BeginMinuteTextBox.Text);
                schedule.EndMinute = Int32.Parse(this.EndMinuteTextBox.Text);
                return schedule;
            }
            set
            {
                // The cast throws InvalidCastException for any other SPSchedule subclass, and a
                // null value fails on the next line.
                SPHourlySchedule schedule = (SPHourlySchedule)value;
                // "d2" pads to at least two digits, so minute 5 shows as "05". Int32.Parse reads
                // "05" back as 5, which makes the round trip lossless.
                this.BeginMinuteTextBox.Text = schedule.BeginMinute.ToString("d2");
                this.EndMinuteTextBox.Text = schedule.EndMinute.ToString("d2");
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
