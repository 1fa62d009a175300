// Stand-in for SharePoint's farm object model. The farm's web applications and services are read from
// farm.txt in the site's folder; job definitions are kept in memory for the life of the process and are
// never run, since SharePoint's timer service is not part of the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.SharePoint.Administration
{
    public enum SPJobLockType
    {
        None,
        ContentDatabase,
        Job
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PersistedAttribute : Attribute
    {
    }

    public abstract class SPPersistedObject
    {
        protected SPPersistedObject()
        {
        }

        protected SPPersistedObject(string name, Guid id)
        {
            Name = name;
            Id = id;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
    }

    public class SPWebApplication : SPPersistedObject
    {
        internal SPWebApplication(string name, Guid id) : base(name, id)
        {
        }
    }

    public class SPService : SPPersistedObject
    {
        internal SPService(string name, Guid id) : base(name, id)
        {
        }
    }

    public sealed class SPServer
    {
        private static readonly SPServer local = new SPServer();

        private SPServer()
        {
        }

        public static SPServer Local
        {
            get { return local; }
        }
    }

    public class SPJobDefinition : SPPersistedObject
    {
        public SPJobDefinition()
        {
        }

        public SPJobDefinition(string name, SPWebApplication webApplication, SPServer server, SPJobLockType lockType)
            : this(name, (SPPersistedObject)webApplication, lockType)
        {
        }

        public SPJobDefinition(string name, SPService service, SPServer server, SPJobLockType lockType)
            : this(name, (SPPersistedObject)service, lockType)
        {
        }

        /// <summary>
        /// The server argument is dropped here; SharePoint's job definition keeps it as its Server.
        /// </summary>
        private SPJobDefinition(string name, SPPersistedObject parent, SPJobLockType lockType)
            : base(name, Guid.NewGuid())
        {
            Parent = parent;
            LockType = lockType;
        }

        /// <summary>
        /// Internal here, unlike SharePoint, where Parent is public on every persisted object.
        /// </summary>
        internal SPPersistedObject Parent { get; private set; }
        public SPJobLockType LockType { get; private set; }
        public bool IsDisabled { get; set; }
        public SPSchedule Schedule { get; set; }

        public void Update()
        {
            SPFarm.Local.Store(this);
        }

        public void Delete()
        {
            SPFarm.Local.Remove(this);
        }
    }

    public sealed class SPFarm
    {
        private static readonly Lazy<SPFarm> local = new Lazy<SPFarm>(
            () => new SPFarm(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "farm.txt")));

        private readonly Dictionary<Guid, SPPersistedObject> objects = new Dictionary<Guid, SPPersistedObject>();

        // Each line of the data file: "WebApplication" or "Service", the object's id and its name.
        private SPFarm(string dataFile)
        {
            foreach (string line in File.ReadAllLines(dataFile))
            {
                string[] parts = line.Split(new[] { ' ' }, 3);
                if (parts.Length < 3 || line.StartsWith("#"))
                    continue;

                Guid id = new Guid(parts[1]);
                objects.Add(id, parts[0] == "Service" ? (SPPersistedObject)new SPService(parts[2], id) : new SPWebApplication(parts[2], id));
            }
            Services = GetObjects<SPService>().ToDictionary(service => service.Id);
        }

        public static SPFarm Local
        {
            get { return local.Value; }
        }

        /// <summary>
        /// A dictionary built once from the data file, unlike SharePoint's SPServiceCollection.
        /// </summary>
        public Dictionary<Guid, SPService> Services { get; private set; }

        public SPPersistedObject GetObject(Guid id)
        {
            SPPersistedObject value;
            lock (objects)
                return objects.TryGetValue(id, out value) ? value : null;
        }

        internal List<T> GetObjects<T>() where T : SPPersistedObject
        {
            lock (objects)
                return objects.Values.OfType<T>().ToList();
        }

        internal void Store(SPPersistedObject value)
        {
            lock (objects)
                objects[value.Id] = value;
        }

        internal void Remove(SPPersistedObject value)
        {
            lock (objects)
                objects.Remove(value.Id);
        }
    }
}
