/*
 * Adds an add-job link to JobEdit.aspx on the standard timer job list page. In pre-render, after
 * the base page and its selectors have handled the request, the link carries the selected web
 * application's id as WebApplicationId or the selected service's id as ServiceId, which JobEdit
 * uses as the new job's parent. Without such a selection only the label shows.
 */
using System;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.ApplicationPages;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Cylaro.TimerJobManager
{
    public partial class ManageTimerJobs : TimerJobsPage
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Both start hidden, so exactly one of the link and the label ends up visible.
            AddJobLabel.Visible = false;
            AddJobLink.Visible = false;

            if (CurrentView == JobSelectionMode.Web && WebApplicationSelector.CurrentItem != null)
            {
                AddJobLink.Visible = true;
                AddJobLink.NavigateUrl = "JobEdit.aspx?WebApplicationId=" + WebApplicationSelector.CurrentItem.Id;
            }else if(CurrentView == JobSelectionMode.Service && ServiceSelector.CurrentItem != null)
            {
                AddJobLink.Visible = true;
                AddJobLink.NavigateUrl = "JobEdit.aspx?ServiceId=" + ServiceSelector.CurrentItem.Id;
            }else {
                AddJobLabel.Visible = true;
            }
        }
    }
}
