/*
 * Edits a SharePoint yearly schedule through ten text boxes. Five hold the start's day, month,
 * hour, minute and second, and five mirror them for the end. The getter parses every box into a
 * new SPYearlySchedule. The setter writes the schedule's numbers back as zero-padded text. Each
 * box is declared beside its own required-field validator and range validator.
 */
using System;
using Microsoft.SharePoint;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Cylaro.TimerJobManager.ScheduleControls
{
    public class SPYearlyScheduleControl : SPScheduleControl
    {
        /// <summary>
        /// Start fields: day of month and month number come first, then the time of day, each with
        /// required and range checks.
        /// </summary>
        protected TextBox BeginDayTextBox;
        protected RequiredFieldValidator BeginDayTextBoxRequired;
        protected RangeValidator BeginDayTextBoxRangeValidator;
        protected TextBox BeginMonthTextBox;
        protected RequiredFieldValidator BeginMonthTextBoxRequired;
        protected RangeValidator BeginMonthTextBoxRangeValidator;
        protected TextBox BeginHourTextBox;
        protected RequiredFieldValidator BeginHourTextBoxRequired;
        protected TextBox BeginMinuteTextBox;
        protected RequiredFieldValidator BeginMinuteTextBoxRequired;
        protected TextBox BeginSecondTextBox;
        protected RequiredFieldValidator BeginSecondTextBoxRequired;
        protected RangeValidator BeginHourTextBoxRangeValidator;
        protected RangeValidator BeginMinuteTextBoxRangeValidator;
        protected RangeValidator BeginSecondTextBoxRangeValidator;

        /// <summary>
        /// End fields copy the start layout exactly. Adding a part to one side needs the same box
        /// and both validators on the other.
        /// </summary>
        protected TextBox EndDayTextBox;
        protected RequiredFieldValidator EndDayTextBoxRequired;
        protected RangeValidator EndDayTextBoxRangeValidator;
        protected TextBox EndMonthTextBox;
        protected RequiredFieldValidator EndMonthTextBoxRequired;
        protected RangeValidator EndMonthTextBoxRangeValidator;
        protected TextBox EndHourTextBox;
        protected RequiredFieldValidator EndHourTextBoxRequired;
        protected TextBox EndMinuteTextBox;
        protected RequiredFieldValidator EndMinuteTextBoxRequired;
        protected TextBox EndSecondTextBox;
        protected RequiredFieldValidator EndSecondTextBoxRequired;
        protected RangeValidator EndHourTextBoxRangeValidator;
        protected RangeValidator EndMinuteTextBoxRangeValidator;
        protected RangeValidator EndSecondTextBoxRangeValidator;

        /// <summary>
        /// The getter builds a fresh object per call. The setter accepts only the yearly schedule
        /// type.
        /// </summary>
        public override SPSchedule Schedule
        {
            get
            {
                SPYearlySchedule schedule = new SPYearlySchedule();
                // The parses run top to bottom and stop at the first box holding empty or
                // non-numeric text. That box throws a FormatException and no schedule is returned.
                schedule.BeginDay = Int32.Parse(this.BeginDayTextBox.Text);
                // The month is taken as the plain number typed, so "03" and "3" both give 3.
                schedule.BeginMonth = Int32.Parse(this.BeginMonthTextBox.Text);
                schedule.BeginHour = Int32.Parse(this.BeginHourTextBox.Text);
                schedule.BeginMinute = Int32.Parse(this.BeginMinuteTextBox.Text);
                schedule.BeginSecond = Int32.Parse(this.BeginSecondTextBox.Text);
                schedule.EndDay = Int32.Parse(this.EndDayTextBox.Text);
                schedule.EndMonth = Int32.Parse(this.EndMonthTextBox.Text);
                schedule.EndHour = Int32.Parse(this.EndHourTextBox.Text);
                schedule.EndMinute = Int32.Parse(this.EndMinuteTextBox.Text);
                schedule.EndSecond = Int32.Parse(this.EndSecondTextBox.Text);
                return schedule;
            }
            set
            {
                // Passing an hourly, weekly or monthly schedule makes this cast throw
                // InvalidCastException. A null value fails on the first property read.
                SPYearlySchedule schedule = (SPYearlySchedule)value;
                // For 15 March, day 15 shows as "15" and month 3 as "03".
                this.BeginDayTextBox.Text = schedule.BeginDay.ToString("d2");
                this.BeginMonthTextBox.Text = schedule.BeginMonth.ToString("d2");
                // Time parts pad the same way: hour 6, minute 0 and second 30 display as "06",
                // "00" and "30".
                this.BeginHourTextBox.Text = schedule.BeginHour.ToString("d2");
                this.BeginMinuteTextBox.Text = schedule.BeginMinute.ToString("d2");
                this.BeginSecondTextBox.Text = schedule.BeginSecond.ToString("d2");

                // The end is written with the same padding, so an end of 1 December shows "01" and
                // "12".
                this.EndDayTextBox.Text = schedule.EndDay.ToString("d2");
                this.EndMonthTextBox.Text = schedule.EndMonth.ToString("d2");
                this.EndHourTextBox.Text = schedule.EndHour.ToString("d2");
                this.EndMinuteTextBox.Text = schedule.EndMinute.ToString("d2");
                this.EndSecondTextBox.Text = schedule.EndSecond.ToString("d2");
            }
        }

        /// <summary>
        /// Load does nothing, so the displayed values come only from the setter or the posted form.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
