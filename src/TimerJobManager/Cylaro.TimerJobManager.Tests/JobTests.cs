/*
 * Drives the timer job pages over HTTP as a user would, through the one Site that xUnit shares
 * across the class. Each test starts from the manage page's web application or service view and
 * adds a job with AddJob. It then checks the list with Row, or the edit form with WebPage.Field.
 * Jobs stay in the site's farm for the life of its process, so each test gives its jobs a name no
 * other test uses, and Row sees only its own.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Cylaro.TimerJobManager.Tests
{
    public class JobTests : IClassFixture<Site>
    {
        /// <summary>
        /// Assembly-qualified name of TestJob, the form that the add page's first step resolves;
        /// the edit form later shows only the type's full name.
        /// </summary>
        private const string JobClass = "Cylaro.TimerJobManager.Tests.TestJob, Cylaro.TimerJobManager.Tests";
        /// <summary>
        /// The tests expect the site's farm data to give these ids to the "SharePoint - 80" web
        /// application and the "Windows SharePoint Services Timer" service; view URLs and the
        /// expected Add job links are built from them.
        /// </summary>
        private const string WebApplicationId = "6f1c2d3e-0a4b-4c5d-8e9f-101112131415";
        private const string ServiceId = "8b3c4d5e-2f60-4b7c-8d9e-303132333435";
        private readonly Site site;

        public JobTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void ManagePage_OffersAddJobOnlyForAChosenWebApplicationOrService()
        {
            // With no web application or service chosen, the manage page shows the AddJobLabel
            // element instead of an Add job link.
            WebPage page = site.Open("ManageTimerJobs.aspx");
            Assert.Contains("id=\"AddJobLabel\"", page.Html);
            Assert.DoesNotContain("Add job", page.Html);

            // The first click switches to the web application view and the second picks one in its
            // selector; only then does Add job appear, carrying the chosen id.
            page = page.Click("Web application").Click("SharePoint - 80");
            Assert.Contains("href=\"JobEdit.aspx?WebApplicationId=" + WebApplicationId + "\">Add job", page.Html);
            Assert.DoesNotContain("id=\"AddJobLabel\"", page.Html);

            page = page.Click("Service").Click("Windows SharePoint Services Timer");
            Assert.Contains("href=\"JobEdit.aspx?ServiceId=" + ServiceId + "\">Add job", page.Html);
        }

        [Fact]
        public void AddJob_ToWebApplication_IsListedUnderIt()
        {
            WebPage page = AddJob(WebApplication(), "web job", "SPHourlySchedule", "BeginMinuteTextBox", "05", "EndMinuteTextBox", "10");

            // HttpWebRequest follows the redirect after Save, so the response URL is the manage
            // page, not JobEdit.aspx.
            Assert.EndsWith("/ManageTimerJobs.aspx", page.Url.AbsolutePath);
            Assert.Equal("SPHourlySchedule No", Row(WebApplication(), "web job"));
            // Under another web application the job must not be listed, so the list is filtered by
            // the job's parent.
            Assert.Null(Row(site.Open("ManageTimerJobs.aspx?View=Web").Click("SharePoint Central Administration v3"), "web job"));
        }

        [Fact]
        public void AddJob_ToService_IsListedUnderIt()
        {
            AddJob(Service(), "service job", "SPHourlySchedule", "BeginMinuteTextBox", "05", "EndMinuteTextBox", "10");

            Assert.Equal("SPHourlySchedule No", Row(Service(), "service job"));
            Assert.Null(Row(WebApplication(), "service job"));
        }

        [Fact]
        public void EditJob_StoresItsFieldDisabledFlagAndSchedule()
        {
            // A daily schedule fills every begin and end field; Click then opens the new job's
            // edit form from the list.
            WebPage page = AddJob(WebApplication(), "edited job", "SPDailySchedule", "BeginHourTextBox", "01", "BeginMinuteTextBox", "02",
                "BeginSecondTextBox", "03", "EndHourTextBox", "04", "EndMinuteTextBox", "05", "EndSecondTextBox", "06").Click("edited job");
            // These come back disabled when editing, so they are checked in the HTML: Field skips
            // disabled inputs and would find nothing.
            Assert.Contains("value=\"Cylaro.TimerJobManager.Tests.TestJob\" name=\"JobClassNameTextBox\" disabled=\"disabled\"", page.Html);
            Assert.Contains("value=\"edited job\" name=\"JobNameTextBox\" disabled=\"disabled\"", page.Html);
            Assert.Contains("disabled=\"disabled\" value=\"SPOneTimeSchedule\"", page.Html);
            Assert.Equal("hello edited job", page.Field("MessageTextBox"));
            Assert.Equal("1", page.Field("RetryCountTextBox"));
            Assert.Equal("04", page.Field("EndHourTextBox"));

            // The buttonless post only switches the schedule type so that the weekly fields
            // render; Save then stores them with the new message, retry count and checked disabled
            // box.
            page = page.Post(null, "ScheduleTypeList", "SPWeeklySchedule").Post("Save", "MessageTextBox", "changed", "RetryCountTextBox", "2",
                "DisabledCheckBox", "on", "BeginDayOfWeekList", "Tuesday", "EndDayOfWeekList", "Friday", "EndHourTextBox", "07");
            Assert.Equal("SPWeeklySchedule Yes", Row(page, "edited job"));

            page = page.Click("edited job");
            Assert.Equal("changed", page.Field("MessageTextBox"));
            Assert.Equal("2", page.Field("RetryCountTextBox"));
            Assert.Equal("on", page.Field("DisabledCheckBox"));
            Assert.Equal("Tuesday", page.Field("BeginDayOfWeekList"));
            Assert.Equal("Friday", page.Field("EndDayOfWeekList"));
            Assert.Equal("07", page.Field("EndHourTextBox"));
        }

        [Fact]
        public void DeleteJob_RemovesItFromTheList()
        {
            WebPage page = AddJob(Service(), "deleted job", "SPHourlySchedule", "BeginMinuteTextBox", "05", "EndMinuteTextBox", "10");

            page = page.Click("deleted job").Post("Delete");

            Assert.EndsWith("/ManageTimerJobs.aspx", page.Url.AbsolutePath);
            Assert.Null(Row(page, "deleted job"));
        }

        [Fact]
        public void Cancel_GoesBackToTheListWithNothingChanged()
        {
            WebPage page = AddJob(Service(), "kept job", "SPHourlySchedule", "BeginMinuteTextBox", "05", "EndMinuteTextBox", "10");

            // The changed message, checked box and emptied minute are all posted with Cancel; none
            // of them may reach the job.
            page = page.Click("kept job").Post("Cancel", "MessageTextBox", "not saved", "DisabledCheckBox", "on", "BeginMinuteTextBox", "");

            Assert.Equal("SPHourlySchedule No", Row(page, "kept job"));
            Assert.Equal("hello kept job", page.Click("kept job").Field("MessageTextBox"));
        }

        [Fact]
        public void EachScheduleType_SavesItsValuesAndShowsThemBack()
        {
            // Each row is a schedule type followed by the field name and value pairs that its Save
            // step posts.
            string[][] schedules =
            {
                new[] { "SPOneTimeSchedule", "BeginHourTextBox", "13", "BeginMinuteTextBox", "14", "BeginSecondTextBox", "15" },
                new[] { "SPMinuteSchedule", "IntervalTextBox", "15", "BeginSecondTextBox", "01", "EndSecondTextBox", "02" },
                new[] { "SPHourlySchedule", "BeginMinuteTextBox", "03", "EndMinuteTextBox", "04" },
                new[] { "SPDailySchedule", "BeginHourTextBox", "01", "BeginMinuteTextBox", "02", "BeginSecondTextBox", "03",
                    "EndHourTextBox", "04", "EndMinuteTextBox", "05", "EndSecondTextBox", "06" },
                new[] { "SPWeeklySchedule", "BeginDayOfWeekList", "Monday", "BeginHourTextBox", "01", "BeginMinuteTextBox", "02",
                    "BeginSecondTextBox", "03", "EndDayOfWeekList", "Saturday", "EndHourTextBox", "04", "EndMinuteTextBox", "05", "EndSecondTextBox", "06" },
                new[] { "SPMonthlySchedule", "BeginDayTextBox", "02", "BeginHourTextBox", "03", "BeginMinuteTextBox", "04", "BeginSecondTextBox", "05",
                    "EndDayTextBox", "28", "EndHourTextBox", "06", "EndMinuteTextBox", "07", "EndSecondTextBox", "08" },
                new[] { "SPYearlySchedule", "BeginMonthTextBox", "02", "BeginDayTextBox", "03", "BeginHourTextBox", "04", "BeginMinuteTextBox", "05",
                    "BeginSecondTextBox", "06", "EndMonthTextBox", "11", "EndDayTextBox", "30", "EndHourTextBox", "07", "EndMinuteTextBox", "08",
                    "EndSecondTextBox", "09" },
            };

            foreach (string[] schedule in schedules)
            {
                // Dropping the type leaves only the pairs, e.g. {"BeginMinuteTextBox", "03",
                // "EndMinuteTextBox", "04"} for the hourly row.
                string[] values = schedule.Skip(1).ToArray();
                WebPage page = AddJob(Service(), schedule[0] + " job", schedule[0], values).Click(schedule[0] + " job");

                Assert.Contains("value=\"" + schedule[0] + "\" checked=\"checked\"", page.Html);
                // Steps through the pairs: for the hourly row, i = 0 expects BeginMinuteTextBox to
                // read "03" and i = 2 expects EndMinuteTextBox to read "04".
                for (int i = 0; i < values.Length; i += 2)
                    Assert.Equal(values[i + 1], page.Field(values[i]));
            }
        }

        [Fact]
        public void ClassOrConstructorNotFound_IsShownAtTheFirstStep()
        {
            WebPage page = WebApplication().Click("Add job");

            // An unresolvable type name must be reported while the form stays on its first step,
            // with its Next button still there.
            WebPage notFound = page.Post("Next", "JobClassNameTextBox", "No.Such.Job, NoSuchAssembly", "JobNameTextBox", "a job");
            Assert.Contains("<p>Class not found</p>", notFound.Html);
            Assert.Contains("name=\"NextButton\"", notFound.Html);

            // System.String resolves but has none of the constructors TestJob declares, so it
            // fails at the constructor instead.
            WebPage noConstructor = page.Post("Next", "JobClassNameTextBox", "System.String", "JobNameTextBox", "a job");
            Assert.Contains("Constructor not found", noConstructor.Html);
            Assert.Contains("name=\"NextButton\"", noConstructor.Html);
        }

        [Fact]
        public void EmptyOrOutOfRangeScheduleValue_IsRefusedAndNothingSaved()
        {
            WebPage empty = AddJob(Service(), "empty value job", "SPMinuteSchedule", "IntervalTextBox", "", "BeginSecondTextBox", "01", "EndSecondTextBox", "02");
            // The pattern allows other attributes between the validator's id and the end of its
            // tag.
            Assert.Matches("IntervalTextBoxRequired\"[^>]*>\\*</span>", empty.Html);

            WebPage outOfRange = AddJob(Service(), "out of range job", "SPMinuteSchedule", "IntervalTextBox", "15", "BeginSecondTextBox", "01", "EndSecondTextBox", "60");
            Assert.Matches("EndSecondTextBoxRangeValidator\"[^>]*>0-59</span>", outOfRange.Html);

            // With no view, the manage page lists every job in the farm, so neither refused job
            // was stored anywhere.
            WebPage list = site.Open("ManageTimerJobs.aspx");
            Assert.Null(Row(list, "empty value job"));
            Assert.Null(Row(list, "out of range job"));
        }

        [Fact]
        public void EmptyJobNameOrNoId_GoesNoFurther()
        {
            WebPage page = Service().Click("Add job").Post("Next", "JobClassNameTextBox", JobClass, "JobNameTextBox", "");
            Assert.Contains("name=\"NextButton\"", page.Html);
            Assert.DoesNotContain("<h3>Schedule</h3>", page.Html);

            // With none of its ids, JobEdit.aspx fails with a server error; WebPage keeps error
            // responses, so status and text can be checked.
            page = site.Open("JobEdit.aspx");
            Assert.Equal(HttpStatusCode.InternalServerError, page.Status);
            Assert.Contains("Neither of JobId, WebApplicationId, ServiceId was specified", page.Html);
        }

        private WebPage WebApplication()
        {
            // The view and chosen id go in the query string, as the selector's links carry them.
            return site.Open("ManageTimerJobs.aspx?View=Web&WebApplicationId=" + WebApplicationId);
        }

        private WebPage Service()
        {
            return site.Open("ManageTimerJobs.aspx?View=Service&ServiceId=" + ServiceId);
        }

        // Adds a job from the manage page's view of a web application or service, as a user does.
        private static WebPage AddJob(WebPage view, string name, string scheduleType, params string[] scheduleValues)
        {
            // Follows the form's three posts: Next with class and name; a buttonless post setting
            // message, retry count and schedule type so that type's fields render; then Save with
            // the schedule pairs.
            return view.Click("Add job")
                .Post("Next", "JobClassNameTextBox", JobClass, "JobNameTextBox", name)
                .Post(null, "MessageTextBox", "hello " + name, "RetryCountTextBox", "1", "ScheduleTypeList", scheduleType)
                .Post("Save", scheduleValues);
        }

        // The schedule type and disabled flag that the manage page lists for a job; null when it isn't listed.
        private static string Row(WebPage page, string name)
        {
            // Matches the job's link and its next two cells, e.g.
            // "<td>SPHourlySchedule</td><td>No</td>" gives "SPHourlySchedule No"; the name enters
            // the pattern unescaped, so it must hold no regex characters.
            Match row = Regex.Match(page.Html, ">" + name + "</a></td>\\s*<td>([^<]*)</td>\\s*<td>([^<]*)</td>");
            return row.Success ? row.Groups[1].Value + " " + row.Groups[2].Value : null;
        }
    }
}
