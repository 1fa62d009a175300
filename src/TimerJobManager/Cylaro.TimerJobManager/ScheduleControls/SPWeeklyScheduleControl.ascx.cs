/*
 * Edits a SharePoint weekly schedule using two day-of-week drop-downs plus hour, minute and second
 * boxes for the start and for the end. Page_Load fills each empty list with the DayOfWeek names.
 * The getter turns the selected list position straight into a DayOfWeek, and the setter turns the
 * day back into a position. That pairing works only while the list order matches the enum order,
 * Sunday = 0 through Saturday = 6.
 */
using System;
using Microsoft.SharePoint;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Cylaro.TimerJobManager.ScheduleControls
{
    public class SPWeeklyScheduleControl : SPScheduleControl
    {
        /// <summary>
        /// The drop-down has no range validator because its choices are limited to the bound day
        /// names.
        /// </summary>
        protected DropDownList BeginDayOfWeekList;
        protected RequiredFieldValidator BeginDayOfWeekListRequired;
        protected TextBox BeginHourTextBox;
        protected RequiredFieldValidator BeginHourTextBoxRequired;
        protected TextBox BeginMinuteTextBox;
        protected RequiredFieldValidator BeginMinuteTextBoxRequired;
        protected TextBox BeginSecondTextBox;
        protected RequiredFieldValidator BeginSecondTextBoxRequired;
        protected RangeValidator BeginHourTextBoxRangeValidator;
        protected RangeValidator BeginMinuteTextBoxRangeValidator;
        protected RangeValidator BeginSecondTextBoxRangeValidator;

        protected DropDownList EndDayOfWeekList;
        protected RequiredFieldValidator EndDayOfWeekListRequired;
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
        /// Reading returns a new SPWeeklySchedule each time. Assigning expects exactly that type.
        /// </summary>
        public override SPSchedule Schedule
        {
            get
            {
                SPWeeklySchedule schedule = new SPWeeklySchedule();
                // The position doubles as the enum value: selecting the fourth item, index 3,
                // gives DayOfWeek.Wednesday. If SelectedIndex is -1, the cast yields a value
                // outside Sunday–Saturday.
                schedule.BeginDayOfWeek = (System.DayOfWeek)this.BeginDayOfWeekList.SelectedIndex;
                // Int32.Parse throws on empty or non-numeric text, so each box must contain
                // digits.
                schedule.BeginHour = Int32.Parse(this.BeginHourTextBox.Text);
                schedule.BeginMinute = Int32.Parse(this.BeginMinuteTextBox.Text);
                schedule.BeginSecond = Int32.Parse(this.BeginSecondTextBox.Text);

                schedule.EndDayOfWeek = (System.DayOfWeek)this.EndDayOfWeekList.SelectedIndex;
                schedule.EndHour = Int32.Parse(this.EndHourTextBox.Text);
                schedule.EndMinute = Int32.Parse(this.EndMinuteTextBox.Text);
                schedule.EndSecond = Int32.Parse(this.EndSecondTextBox.Text);
                return schedule;
            }
            set
            {
                // The cast throws InvalidCastException for a schedule of any other frequency.
                SPWeeklySchedule schedule = (SPWeeklySchedule)value;
                // Thursday has enum value 4, so the fifth list item is selected. This assumes the
                // list already holds the seven bound names.
                this.BeginDayOfWeekList.SelectedIndex = (int)schedule.BeginDayOfWeek;
                // Hour 9 is shown as "09"; parsing it back gives 9.
                this.BeginHourTextBox.Text = schedule.BeginHour.ToString("d2");
                this.BeginMinuteTextBox.Text = schedule.BeginMinute.ToString("d2");
                this.BeginSecondTextBox.Text = schedule.BeginSecond.ToString("d2");

                this.EndDayOfWeekList.SelectedIndex = (int)schedule.EndDayOfWeek;
                this.EndHourTextBox.Text = schedule.EndHour.ToString("d2");
                this.EndMinuteTextBox.Text = schedule.EndMinute.ToString("d2");
                this.EndSecondTextBox.Text = schedule.EndSecond.ToString("d2");
            }
        }

        /// <summary>
        /// Each list is bound only when it holds no items. This stops the list being rebuilt when
        /// it already has entries, since rebuilding would replace the items.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.BeginDayOfWeekList.Items.Count == 0)
            {
                // Enum.GetNames returns the names in ascending value order, which keeps index and
                // DayOfWeek value aligned.
                this.BeginDayOfWeekList.DataSource = Enum.GetNames(typeof(System.DayOfWeek));
                this.BeginDayOfWeekList.DataBind();
            }
            if (this.EndDayOfWeekList.Items.Count == 0)
            {
                this.EndDayOfWeekList.DataSource = Enum.GetNames(typeof(System.DayOfWeek));
                this.EndDayOfWeekList.DataBind();
            }
        }
    }
}
