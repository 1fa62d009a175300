// Stand-in for SharePoint's Central Administration page bases.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;

namespace Microsoft.SharePoint.ApplicationPages
{
    /// <summary>
    /// This stub makes no permission check, unlike SharePoint's, which lets only farm
    /// administrators in.
    /// </summary>
    public class GlobalAdminPageBase : Page
    {
    }

    public enum JobSelectionMode
    {
        All,
        Service,
        Web
    }

    // Lists the farm's job definitions: all of them, or those of the web application or service chosen
    // in the page's selectors. The view is carried in the query string as View.
    public class TimerJobsPage : GlobalAdminPageBase
    {
        protected WebApplicationSelector WebApplicationSelector;
        protected ServiceSelector ServiceSelector;

        protected JobSelectionMode CurrentView
        {
            get
            {
                JobSelectionMode view;
                return Enum.TryParse(Request.QueryString["View"], out view) ? view : JobSelectionMode.All;
            }
        }

        protected IEnumerable<SPJobDefinition> JobDefinitions
        {
            get
            {
                SPPersistedObject parent = CurrentView == JobSelectionMode.Web
                    ? (SPPersistedObject)WebApplicationSelector.CurrentItem : ServiceSelector.CurrentItem;
                return SPFarm.Local.GetObjects<SPJobDefinition>()
                    .Where(job => CurrentView == JobSelectionMode.All || (parent != null && job.Parent == parent));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            WebApplicationSelector.Visible = CurrentView == JobSelectionMode.Web;
            ServiceSelector.Visible = CurrentView == JobSelectionMode.Service;
        }
    }
}
