using Microsoft.SharePoint.Administration;

namespace Cylaro.TimerJobManager.Tests
{
    // A job class as a farm administrator deploys one: the tests pass this assembly to the start.
    public class TestJob : SPJobDefinition
    {
        [Persisted]
        public string Message;

        [Persisted]
        public int RetryCount;

        public TestJob()
        {
        }

        /// <summary>
        /// One constructor per parent kind, because the tests add this job both to a web
        /// application and to a service.
        /// </summary>
        public TestJob(string name, SPWebApplication webApplication, SPServer server, SPJobLockType lockType)
            : base(name, webApplication, server, lockType)
        {
        }

        public TestJob(string name, SPService service, SPServer server, SPJobLockType lockType)
            : base(name, service, server, lockType)
        {
        }
    }
}
