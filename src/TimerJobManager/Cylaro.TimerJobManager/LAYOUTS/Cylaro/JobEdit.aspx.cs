/*
 * Edits or creates a SharePoint timer job on one admin page, driven by the query string. OnLoad
 * first resolves the job. A JobId loads an existing one. A WebApplicationId or ServiceId builds a
 * new instance by reflection once the posted class and name boxes are filled, so creating a job
 * takes two postbacks, Next and then Save. Once there is a job, the page makes a text box for each
 * public [Persisted] field and shows the schedule section, whose user control the schedule-type
 * radio list picks on every request. Save copies the boxes and the schedule back onto the job,
 * calls Update and returns to the job list.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.ApplicationPages;
using Cylaro.TimerJobManager.ScheduleControls;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Cylaro.TimerJobManager
{
    public partial class JobEdit : GlobalAdminPageBase
    {
        /// <summary>
        /// Rebuilt on every request by InitJobFromRequest; between postbacks the job survives only
        /// through the values the form controls post back.
        /// </summary>
        private SPJobDefinition currentJob = null;
        /// <summary>
        /// True only when a JobId was given; it decides whether the form is prefilled and whether
        /// Delete is offered.
        /// </summary>
        private bool isEditMode = false;
        private const string ManageTimerJobsPageUrl = "ManageTimerJobs.aspx";

        /// <summary>
        /// Parallel to CustomPropertyFields: entry i is the text box for field i, and
        /// SaveJobButton_OnClick pairs them by that index, so both lists must always be appended
        /// together.
        /// </summary>
        private List<System.Web.UI.Control> CustomPropertyFieldControls = new List<System.Web.UI.Control>();
        private List<MemberInfo> CustomPropertyFields = new List<MemberInfo>();

        /// <summary>
        /// The schedule user control currently in SchedulePanel; OnLoad replaces the one OnInit
        /// created, and Save reads the schedule from it.
        /// </summary>
        private SPScheduleControl scheduleControl = null;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // AutoPostBack makes a change of schedule type post at once; the handler is empty
            // because OnLoad loads the control matching SelectedValue on each request anyway.
            ScheduleTypeList.SelectedIndexChanged += new EventHandler(ScheduleTypeList_SelectedIndexChanged);
            ScheduleTypeList.AutoPostBack = true;

            // Must run before everything below, which branches on currentJob; the posted name,
            // class and lock type values are already loaded at this point of the page life cycle.
            InitJobFromRequest();

            if (currentJob != null)
            {
                // The generated boxes are rebuilt with the same IDs on every request, which lets
                // their posted text flow back into them before the click handlers run.
                CreateCustomPropertiesControls();

                JobClassNameTextBox.Enabled = false;
                JobNameTextBox.Enabled = false;
                JobLockTypeDdl.Enabled = false;

                CustomPropertiesSection.Visible = CustomPropertyFieldControls.Count > 0;

                ScheduleSection.Visible = true;
                // Swaps Next for Save: for a new job this is the second step, reached after Next
                // posted a usable class and name.
                NextButton.Visible = false;
                SaveJobButton.Visible = true;
                // Delete appears only for a job loaded by JobId; a job just built from the class
                // name has not been stored yet.
                DeleteJobButton.Visible = isEditMode;
            }

            // Init form controls
            if(!IsPostBack)
            {
                // Bound only on the first request; view state carries the items across postbacks.
                JobLockTypeDdl.DataSource = System.Enum.GetNames(typeof(SPJobLockType));
                JobLockTypeDdl.DataBind();

                if(isEditMode && currentJob != null)
                {
                    JobClassNameTextBox.Text = currentJob.GetType().FullName;
                    JobNameTextBox.Text = currentJob.Name;

                    // Select lock type
                    ListItem lockTypeDdlSelectedItem = JobLockTypeDdl.Items.FindByValue(currentJob.LockType.ToString());
                    // If the lock type name is not in the list, the default selection stays as it
                    // is.
                    if (lockTypeDdlSelectedItem != null)
                    {
                        // Clearing first avoids two selected items, which a DropDownList refuses
                        // to render.
                        JobLockTypeDdl.SelectedIndex = -1;
                        lockTypeDdlSelectedItem.Selected = true;
                    }

                    DisabledCheckBox.Checked = currentJob.IsDisabled;

                    // Select initial schedule type
                    string initialScheduleTypeValue = "SPOneTimeSchedule";
                    // List item values are schedule class names, and a job without a schedule
                    // falls back to the one-time type. The chosen name also picks the control file
                    // below, e.g. SPDailySchedule loads
                    // ScheduleControls/SPDailyScheduleControl.ascx.
                    try
                    {
                        SPSchedule Schedule = currentJob.Schedule;
                        if (Schedule != null)
                        {
                            initialScheduleTypeValue = Schedule.GetType().Name;
                            // A one-time job locks the whole list; any other type only disables
                            // the first list item.
                            if (Schedule is SPOneTimeSchedule)
                                ScheduleTypeList.Enabled = false;
                            else
                                ScheduleTypeList.Items[0].Enabled = false;
                        }

                        // If no item carries the schedule's class name, FindByValue returns null
                        // and the Selected assignment below throws, which the catch turns into a
                        // message.
                        ListItem ScheduleTypeSelectedItem = ScheduleTypeList.Items.FindByValue(initialScheduleTypeValue);
                        ScheduleTypeList.SelectedIndex = -1;

                        ScheduleTypeSelectedItem.Selected = true; 
                    }
                    catch (Exception ex)
                    {
                        // Shows the full exception text including the stack trace, whereas the
                        // other handlers show only Message.
                        ErrorMessageLiteral.Text = ex.ToString();
                    }
                }
                else
                {
                    // Select Job lock type
                    JobLockTypeDdl.SelectedIndex = (int)SPJobLockType.Job;
                }
            }

            // Update schedule control
            scheduleControl = (SPScheduleControl)LoadControl("ScheduleControls/" + ScheduleTypeList.SelectedValue + "Control.ascx");
            // Its boxes are refilled either from posted form values or from the job below, so view
            // state is not needed; Clear removes the control added in OnInit.
            scheduleControl.EnableViewState = false;
            SchedulePanel.Controls.Clear();
            SchedulePanel.Controls.Add(scheduleControl);
                        
            // Get schedule from job
            try
            {
                // Only the first request copies the stored schedule in; on postbacks the posted
                // values stand. The setters cast to their own schedule type, so a null schedule,
                // or one of another type, throws and is shown as an error.
                if(!IsPostBack && currentJob != null)
                    scheduleControl.Schedule = currentJob.Schedule;
            }
            catch (Exception ex)
            {
                ErrorMessageLiteral.Text = ex.ToString();
            }
        }

        void ScheduleTypeList_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Postback data for the radio list is not loaded yet at Init, so this loads the control
        /// for the list's declared selection; OnLoad later clears the panel and loads the control
        /// for the posted choice.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            SchedulePanel.Controls.Clear();
            scheduleControl = (SPScheduleControl)LoadControl("ScheduleControls/" + ScheduleTypeList.SelectedItem.Value + "Control.ascx");
            SchedulePanel.Controls.Add(scheduleControl);
        }

        /// <summary>
        /// The ids are checked in order: JobId first, then WebApplicationId, then ServiceId. Each
        /// id must be a Guid string, or the Guid constructor throws FormatException.
        /// </summary>
        private void InitJobFromRequest()
        {
            string jobId = Request.QueryString["JobId"];
            string webApplicationId = Request.QueryString["WebApplicationId"];
            string serviceId = Request.QueryString["ServiceId"];

            SPFarm farm = SPFarm.Local;

            if(!String.IsNullOrEmpty(jobId))
            {
                // Getting existing job
                Guid jobGuid = new Guid(Request.QueryString["JobId"]);
                // as yields null when the object is not a job definition, leaving currentJob null
                // so that OnLoad skips all job-specific setup while isEditMode is still set.
                currentJob = farm.GetObject(jobGuid) as SPJobDefinition;

                isEditMode = true;
            }else if(!String.IsNullOrEmpty(webApplicationId))
            {
                // Creating new job of type selected in job class name textbox
                // Class member name text box and webApp id are essential for this operation
                if(JobNameTextBox.Text != "" && JobClassNameTextBox.Text != "")
                {
                    // On the first request both boxes are empty, so no job is built; it is built
                    // on the postback from Next and built again from the same posted values on
                    // Save.
                    Guid webAppGuid = new Guid(webApplicationId);
                    SPWebApplication webApp = farm.GetObject(webAppGuid) as SPWebApplication;

                    // A reflection error leaves currentJob null and the form on its first step,
                    // with the message shown.
                    try
                    {
                        // Find class genericly
                        currentJob = InstantiateJob(JobClassNameTextBox.Text, JobNameTextBox.Text, webApp, (SPJobLockType)JobLockTypeDdl.SelectedIndex);
                    }
                    catch (Exception ex)
                    {
                        ErrorMessageLiteral.Text = ex.Message;
                    }

                }
            }else if(!String.IsNullOrEmpty(serviceId))
            {
                // Creating new job of type selected in job class name textbox
                // Class member name text box and ServiceId are essential for this operation
                if(JobNameTextBox.Text != "" && JobClassNameTextBox.Text != "")
                {
                    Guid serviceGuid = new Guid(serviceId);
                    // The service is looked up by id in the farm's service collection rather than
                    // with GetObject.
                    SPService service = farm.Services[serviceGuid];

                    try
                    {
                        // Find class genericly
                        currentJob = InstantiateJob(JobClassNameTextBox.Text, JobNameTextBox.Text, service, (SPJobLockType)JobLockTypeDdl.SelectedIndex);
                    }
                    catch (Exception ex)
                    {
                        ErrorMessageLiteral.Text = ex.Message;
                    }
                }
            }else {
                // Reached only when none of the three ids is in the query string.
                throw new ApplicationException("Neither of JobId, WebApplicationId, ServiceId was specified");
            }
        }

        /// <summary>
        /// Creates an instance of SPJobDefinition
        /// </summary>
        /// <param name="jobClassName">Full type name with namespace</param>
        /// <param name="jobName">Job name</param>
        /// <param name="webApp">WebApplication containing the Job</param>
        /// <param name="lockType">Locking type</param>
        /// <returns></returns>
        private SPJobDefinition InstantiateJob(string jobClassName, string jobName, SPWebApplication webApp, SPJobLockType lockType)
        {
            // For a name that is not assembly-qualified, Type.GetType searches only the calling
            // assembly and mscorlib, so a job class in another assembly needs its full
            // "Namespace.Class, Assembly, ..." name.
            Type type = Type.GetType(jobClassName);
            if (type == null) throw new ApplicationException("Class not found");
            
            // Only a public constructor with exactly these four parameter types matches.
            ConstructorInfo constructor = type.GetConstructor(new Type[]{
                        typeof(string),
                        typeof(SPWebApplication),
                        typeof(SPServer),
                        typeof(SPJobLockType)
            });
            if (constructor == null) {
                // The message carries <Pre> markup because the caller writes Message into a
                // Literal on the page.
                throw new ApplicationException(@"Constructor not found: 
                <Pre>
                    public ClassName (
                            string name,
                            SPWebApplication webApplication,
                            SPServer server,
                            SPJobLockType lockType
                    )
                </Pre>");
            }

            // The job is bound to the local server; the cast throws InvalidCastException if the
            // class is not an SPJobDefinition.
            return (SPJobDefinition)constructor.Invoke(new Object[]{
                jobName,
                webApp,
                SPServer.Local,
                lockType
            });
        }

        /// <summary>
        /// Creates an instance of SPJobDefinition
        /// </summary>
        /// <param name="jobClassName">Full type name with namespace</param>
        /// <param name="jobName">Job name</param>
        /// <param name="service">Service containing the Job</param>
        /// <param name="lockType">Locking type</param>
        /// <returns></returns>
        private SPJobDefinition InstantiateJob(string jobClassName, string jobName, SPService service, SPJobLockType lockType)
        {
            // Same lookup as the web application overload, with SPService in the second
            // constructor position.
            Type type = Type.GetType(jobClassName);
            if (type == null) throw new ApplicationException("Class not found");

            ConstructorInfo constructor = type.GetConstructor(new Type[]{
                        typeof(string),
                        typeof(SPService),
                        typeof(SPServer),
                        typeof(SPJobLockType)
            });
            if (constructor == null)
            {
                throw new ApplicationException(@"Constructor not found: 
                <Pre>
                    public ClassName (
                            string name,
                            SPService service,
                            SPServer server,
                            SPJobLockType lockType
                    )
                </Pre>");
            }

            return (SPJobDefinition)constructor.Invoke(new Object[]{
                jobName,
                service,
                SPServer.Local,
                lockType
            });
        }

        /// <summary>
        /// GetFields returns only public fields, so non-public persisted fields get no editor. Each
        /// [Persisted] field gets a row with its name and a multi-line box whose ID is the field
        /// name plus "TextBox", and the field and its box are appended to both lists at the same
        /// index.
        /// </summary>
        private void CreateCustomPropertiesControls()
        {
            if(currentJob == null) throw new ArgumentException("currentJob");
            Type jobType = currentJob.GetType();

            FieldInfo[] jobFields = jobType.GetFields();

            
            HtmlGenericControl wpBodyDiv = new HtmlGenericControl("div");
            wpBodyDiv.Attributes["class"] = "ms-WPBody";
            HtmlTable wpBodyTable = new HtmlTable();
            wpBodyDiv.Controls.Add(wpBodyTable);

            foreach (FieldInfo finfo in jobFields)
            {
                object[] attrs = finfo.GetCustomAttributes(typeof(PersistedAttribute), false);

                if(attrs.Length != 0)
                {
                    // Add label
                    HtmlTableRow row = new HtmlTableRow();
                    HtmlTableCell labelCell = new HtmlTableCell(); 
                    labelCell.Style["width"] = "150px";
                    labelCell.Attributes["class"] = "ms-vb2";
                    labelCell.InnerText = finfo.Name;
                    row.Cells.Add(labelCell);

                    // Add text box
                    HtmlTableCell textBoxCell = new HtmlTableCell();
                    textBoxCell.Attributes["class"] = "ms-vb2";
                    TextBox textBox = new TextBox();
                    textBox.TextMode = TextBoxMode.MultiLine;
                    textBox.ID = finfo.Name + "TextBox";
                    textBox.Style["width"] = "300px";

                    // Current values are filled in only on the first request; after that the box
                    // keeps the posted text.
                    if (!IsPostBack)
                    {
                        object value = finfo.GetValue(currentJob);
                        if (value != null)
                            textBox.Text = value.ToString();
                    }

                    textBoxCell.Controls.Add(textBox);
                    row.Cells.Add(textBoxCell);

                    wpBodyTable.Rows.Add(row);

                    CustomPropertyFields.Add(finfo);
                    CustomPropertyFieldControls.Add(textBox);
                }

            }

            // The wrapper is added only if at least one field was found; OnLoad hides the section
            // otherwise.
            if(wpBodyTable.Rows.Count > 0)
                CustomPropertiesPlaceHolder.Controls.Add(wpBodyDiv);
        }

        /// <summary>
        /// Does nothing beyond validation: the postback itself lets InitJobFromRequest build the
        /// job from the posted class and name during OnLoad.
        /// </summary>
        protected void NextButton_OnClick(object sender, EventArgs e)
        {
            if(!Page.IsValid)
                return;

        }

        protected void SaveJobButton_OnClick(object sender, EventArgs e)
        {
            // This also covers the schedule control's validators, which the schedule getters
            // depend on before they call int.Parse.
            if(!Page.IsValid)
                return;
            
            try
            {
                for (int i = 0; i < CustomPropertyFields.Count; i++)
                {
                    FieldInfo field = CustomPropertyFields[i] as FieldInfo;
                    TextBox textBox = CustomPropertyFieldControls[i] as TextBox;
                    if (field != null && textBox != null)
                    {
                        // TypeDescriptor converts the text to the field's type, e.g. "15" becomes
                        // 15 for an int field. Text a converter rejects throws and ends the save
                        // with the message shown; fields set before it change only the in-memory
                        // job.
                        field.SetValue(currentJob, System.ComponentModel.TypeDescriptor.GetConverter(field.FieldType).ConvertFromString(textBox.Text));
                    }
                }

                currentJob.IsDisabled = DisabledCheckBox.Checked;
                currentJob.Schedule = scheduleControl.Schedule;

                // One Update stores the field values, the disabled flag and the schedule together;
                // for a job built from the class name, this is the call that stores it.
                currentJob.Update();

                Response.Redirect(ManageTimerJobsPageUrl);
            }
            catch (Exception ex)
            {
                ErrorMessageLiteral.Text = ex.Message;
            }
        }

        protected void DeleteJobButton_OnClick(object sender, EventArgs e)
        {
            // Without a resolved job nothing is deleted, but the redirect happens either way.
            if (currentJob != null)
                currentJob.Delete();

            Response.Redirect(ManageTimerJobsPageUrl);
        }

        protected void CancelButton_OnClick(object sender, EventArgs e)
        {
            Response.Redirect(ManageTimerJobsPageUrl);
        }
    }
}
