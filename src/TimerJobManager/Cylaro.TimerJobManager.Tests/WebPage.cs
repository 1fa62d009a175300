/*
 * Acts as a minimal browser for the tests. The constructor sends a GET, or a form-urlencoded POST
 * when given a body, and keeps status, final URL and HTML even for error responses. Click and Post
 * find links, buttons and the form action in the HTML by regex and resolve them against the
 * current URL. Post and Field share the same field scan, so what a test reads back is what a
 * submit would send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Cylaro.TimerJobManager.Tests
{
    // A page fetched as a browser fetches it: its links can be followed and its form posted back with its
    // hidden fields, the inputs that are not disabled, and the values and button that a user chooses.
    public sealed class WebPage
    {
        /// <summary>
        /// Group 1 is the tag, 2 its attributes, and 3 the inner text up to the first matching
        /// closing tag, as select options or textarea text.
        /// </summary>
        private static readonly Regex FieldPattern = new Regex(
            "<(input|select|textarea)\\b([^>]*)>(?:(.*?)</\\1>)?", RegexOptions.Singleline);
        /// <summary>
        /// Only double-quoted name="value" attributes are seen, so a bare disabled or checked
        /// attribute is missed.
        /// </summary>
        private static readonly Regex AttributePattern = new Regex("(\\w+)=\"([^\"]*)\"");

        public WebPage(Uri url, string form = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (form != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(form);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                response = (HttpWebResponse)e.Response;
            }

            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Status = response.StatusCode;
                Url = response.ResponseUri;
                Html = reader.ReadToEnd();
            }
        }

        public HttpStatusCode Status { get; private set; }
        public Uri Url { get; private set; }
        public string Html { get; private set; }

        public WebPage Click(string linkText)
        {
            // The link text must match exactly; the href is HTML-decoded so
            // "?View=Web&amp;WebApplicationId=..." sends a plain "&".
            Match link = Regex.Match(Html, "<a [^>]*href=\"([^\"]*)\"[^>]*>" + Regex.Escape(linkText) + "</a>");
            Assert(link.Success, "no link " + linkText);
            return new WebPage(new Uri(Url, HttpUtility.HtmlDecode(link.Groups[1].Value)));
        }

        // Posts the form back; a name stands for the field whose name is it or ends with "$" and it.
        public WebPage Post(string button, params string[] namesAndValues)
        {
            Dictionary<string, string> fields = Fields();
            if (button != null)
            {
                // Expects type before name before value; the clicked button alone is added, as
                // Fields drops all submit inputs.
                Match submit = Regex.Match(Html, "<input type=\"submit\" name=\"([^\"]*)\" value=\"" + button + "\"");
                Assert(submit.Success, "no button " + button);
                fields[submit.Groups[1].Value] = button;
            }
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                // ASP.NET prefixes control names with their containers, so "MessageTextBox" finds
                // a key such as "...$MessageTextBox"; an unmatched name is posted as given, and a
                // null value drops the field.
                string name = fields.Keys.FirstOrDefault(key => key.EndsWith("$" + namesAndValues[i])) ?? namesAndValues[i];
                if (namesAndValues[i + 1] == null)
                    fields.Remove(name);
                else
                    fields[name] = namesAndValues[i + 1];
            }

            // With no form the action is empty and resolves to the current URL.
            string action = Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value;
            string form = string.Join("&", fields.Select(field =>
                HttpUtility.UrlEncode(field.Key) + "=" + HttpUtility.UrlEncode(field.Value)));
            return new WebPage(new Uri(Url, HttpUtility.HtmlDecode(action)), form);
        }

        public string Field(string name)
        {
            // Single throws when no field or several match, so disabled or unchecked inputs can't
            // be read here.
            return Fields().Where(field => field.Key == name || field.Key.EndsWith("$" + name)).Select(field => field.Value).Single();
        }

        private Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match field in FieldPattern.Matches(Html))
            {
                Dictionary<string, string> attributes = AttributePattern.Matches(field.Groups[2].Value).Cast<Match>()
                    .ToDictionary(a => a.Groups[1].Value, a => HttpUtility.HtmlDecode(a.Groups[2].Value));
                string type = attributes.ContainsKey("type") ? attributes["type"] : "";
                // Skipped as a browser skips them: no name, disabled, submit, or an unchecked
                // checkbox or radio button.
                if (!attributes.ContainsKey("name") || attributes.ContainsKey("disabled") || type == "submit"
                    || ((type == "checkbox" || type == "radio") && !attributes.ContainsKey("checked")))
                    continue;

                // A checked checkbox without a value posts "on", which the edit test reads back.
                string value = attributes.ContainsKey("value") ? attributes["value"] : (type == "checkbox" ? "on" : "");
                if (field.Groups[1].Value == "select")
                {
                    // Needs selected before value; with no selected option the first option's
                    // value is taken, as a browser does.
                    Match option = Regex.Match(field.Groups[3].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                    value = option.Success ? option.Groups[1].Value : Regex.Match(field.Groups[3].Value, "value=\"([^\"]*)\"").Groups[1].Value;
                }
                else if (field.Groups[1].Value == "textarea")
                {
                    // A browser drops one line break that follows the tag, and keeps the rest of the text.
                    value = Regex.Replace(HttpUtility.HtmlDecode(field.Groups[3].Value), "^\r?\n", "");
                }
                // A later field of the same name overwrites an earlier one.
                fields[attributes["name"]] = value;
            }
            return fields;
        }

        private void Assert(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message + " on " + Url + ":\n" + Html);
        }
    }
}
