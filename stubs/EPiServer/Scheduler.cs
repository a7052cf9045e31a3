// Stand-in for Episerver CMS: scheduled jobs (EPiServer.Scheduler, EPiServer.DataAbstraction, EPiServer.PlugIn).
// Jobs found at start are kept in the Dynamic Data Store; a job is run by name with ScheduledJobExecutor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EPiServer.Data.Dynamic;
using EPiServer.DataAbstraction;
using EPiServer.PlugIn;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ScheduledPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string LanguagePath { get; set; }
        public bool DefaultEnabled { get; set; }
        public int IntervalLength { get; set; }
        public ScheduledIntervalType IntervalType { get; set; }
        public string InitialTime { get; set; }
    }
}

namespace EPiServer.DataAbstraction
{
    public enum ScheduledIntervalType { None, Minutes, Hours, Days, Weeks, Months, Years, Seconds }

    public class ScheduledJob
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string MethodName { get; set; }
        public string TypeName { get; set; }
        public string AssemblyName { get; set; }
    }

    public interface IScheduledJobRepository
    {
        ScheduledJob Get(string methodName, string typeName, string assemblyName);
        IEnumerable<ScheduledJob> List();
        void Save(ScheduledJob job);
        void Delete(Guid id);
        /// <summary>Adds the [ScheduledPlugIn] jobs of the given types that are not yet known (done by the CMS at start).</summary>
        void RegisterJobs(IEnumerable<Type> types);
    }

    public class ScheduledJobRepository : IScheduledJobRepository
    {
        private const string StoreName = "EPiServer_ScheduledJobs";
        private readonly DynamicDataStoreFactory _stores;

        public ScheduledJobRepository(DynamicDataStoreFactory stores) { _stores = stores; }

        private DynamicDataStore Store => _stores.GetStore(StoreName) ?? _stores.CreateStore(StoreName, typeof(ScheduledJob));

        public ScheduledJob Get(string methodName, string typeName, string assemblyName) =>
            List().FirstOrDefault(j => j.MethodName == methodName && j.TypeName == typeName && j.AssemblyName == assemblyName);

        public IEnumerable<ScheduledJob> List() => Store.LoadAll<ScheduledJob>();

        public void Save(ScheduledJob job)
        {
            if (job.ID == Guid.Empty)
                job.ID = Guid.NewGuid();
            Store.Save(job, job.ID);
        }

        public void Delete(Guid id) => Store.Delete(id);

        public void RegisterJobs(IEnumerable<Type> types)
        {
            foreach (var type in types)
            {
                var plugIn = type.GetCustomAttribute<ScheduledPlugInAttribute>();
                if (plugIn == null || Get("Execute", type.FullName, type.Assembly.GetName().Name) != null)
                    continue;
                Save(new ScheduledJob
                {
                    Name = plugIn.DisplayName,
                    MethodName = "Execute",
                    TypeName = type.FullName,
                    AssemblyName = type.Assembly.GetName().Name
                });
            }
        }
    }
}

namespace EPiServer.Scheduler
{
    public abstract class ScheduledJobBase
    {
        public event EventHandler<string> StatusChanged;

        public bool IsStoppable { get; set; }

        public virtual void Stop() { }

        public abstract string Execute();

        protected void OnStatusChanged(string statusMessage) => StatusChanged?.Invoke(this, statusMessage);
    }

    /// <summary>Runs a job now, as an administrator's "Start Manually" does.</summary>
    public class ScheduledJobExecutor
    {
        private readonly IScheduledJobRepository _repository;
        private readonly IServiceProvider _services;

        public ScheduledJobExecutor(IScheduledJobRepository repository, IServiceProvider services)
        {
            _repository = repository;
            _services = services;
        }

        public string Run(string jobName)
        {
            var job = _repository.List().FirstOrDefault(j => j.Name == jobName)
                ?? throw new ArgumentException("No scheduled job named " + jobName);
            var type = Type.GetType(job.TypeName + ", " + job.AssemblyName, true);
            try
            {
                var method = type.GetMethod(job.MethodName, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance, null, Type.EmptyTypes, null);
                var instance = method.IsStatic ? null : ActivatorUtilities.CreateInstance(_services, type);
                return (string)method.Invoke(instance, null);
            }
            catch (TargetInvocationException e)
            {
                // A job that throws returns its exception message as the run's result, and no
                // record of the run is kept, unlike the CMS, which writes each run into the job's
                // history.
                return e.InnerException.Message;
            }
        }
    }
}
