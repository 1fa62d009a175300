// Stand-in for SharePoint's web controls that the timer job pages use.
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint.WebControls
{
    // A section of a form: its title above what it holds.
    public class InputFormSection : Panel
    {
        public string Title { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<h3>{0}</h3>", HttpUtility.HtmlEncode(Title));
            // Mono writes the writer's indent into a text area's text: a writer that indents with nothing keeps it.
            base.RenderContents(new HtmlTextWriter(writer.InnerWriter, string.Empty));
        }
    }

    // Renders a disabled item's button disabled, as ASP.NET does and Mono's RadioButtonList does not.
    public class InputFormRadioButtonList : RadioButtonList
    {
        protected override void RenderItem(ListItemType itemType, int repeatIndex, RepeatInfo repeatInfo, HtmlTextWriter writer)
        {
            bool enabled = Enabled;
            Enabled = enabled && Items[repeatIndex].Enabled;
            base.RenderItem(itemType, repeatIndex, repeatInfo, writer);
            Enabled = enabled;
        }
    }

    // Lists the farm's objects of one kind as links; the chosen one is carried in the query string.
    public abstract class SPPersistedObjectSelector<T> : Control where T : SPPersistedObject
    {
        private readonly string view;
        private readonly string key;

        protected SPPersistedObjectSelector(string view, string key)
        {
            this.view = view;
            this.key = key;
        }

        public T CurrentItem
        {
            get { return SPFarm.Local.GetObjects<T>().FirstOrDefault(item => item.Id.ToString() == Page.Request.QueryString[key]); }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            T currentItem = CurrentItem;
            foreach (T item in SPFarm.Local.GetObjects<T>())
            {
                writer.Write(item == currentItem ? "<b>{0}</b> " : "<a href=\"?View={1}&amp;{2}={3}\">{0}</a> ",
                    HttpUtility.HtmlEncode(item.Name), view, key, item.Id);
            }
        }
    }

    public class WebApplicationSelector : SPPersistedObjectSelector<SPWebApplication>
    {
        public WebApplicationSelector() : base("Web", "WebApplicationId")
        {
        }
    }

    public class ServiceSelector : SPPersistedObjectSelector<SPService>
    {
        public ServiceSelector() : base("Service", "ServiceId")
        {
        }
    }
}
