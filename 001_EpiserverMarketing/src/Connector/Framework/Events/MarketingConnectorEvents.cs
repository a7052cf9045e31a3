/*
 * Routes the connector framework's events through one shared instance that keeps all handlers in a
 * single EventHandlerList, keyed by token objects looked up from string event names. Each event's
 * add and remove accessors turn its name constant into a token through GetEventKey, and the raise
 * overloads use the same name to fetch the combined delegate and invoke it. Every overload except
 * RaiseMarketingConnectorEventSync queues the call with Task.Factory.StartNew, so callers don't
 * wait for handlers. After Dispose the handler list is gone, and any add, remove or raise that
 * reaches it throws ObjectDisposedException, inside the queued task for the asynchronous raises.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using EPiServer.ServiceLocation;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Events
{
    /// <summary>
    /// Singleton rewrite of episerver.forms utility library.
    /// </summary>
    [ServiceConfiguration(typeof(MarketingConnectorEvents), Lifecycle = ServiceInstanceScope.Transient, FactoryMember = "Instance")]
    public class MarketingConnectorEvents : IMarketingConnectorEvents, IDisposable
    {
        /// <summary>
        /// Shared instance built lazily by Instance; Dispose clears it when the disposed object is
        /// this instance, so the next Instance call builds a fresh one with no handlers.
        /// </summary>
        private static MarketingConnectorEvents _instance;
        /// <summary>
        /// Guards both the creation of the shared instance and the insertion of new event tokens.
        /// </summary>
        private static readonly object _keyLock = new object();

        /// <summary>
        /// Dispose sets this to null; the Events property checks for null.
        /// </summary>
        private EventHandlerList _events = new EventHandlerList();

        [ExcludeFromCodeCoverage]

        public event EventHandler<ConnectorEventArgs> ConnectorAdded
        {
            // Handlers for one name combine under one token, and raising with that same name finds
            // them, so the name passed to a raise method must match exactly.
            add { Events.AddHandler(GetEventKey(ConnectorAddedEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(ConnectorAddedEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<RemovedConnectorEventArgs> ConnectorRemoved
        {
            add { Events.AddHandler(GetEventKey(ConnectorRemovedEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(ConnectorRemovedEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<GlobalSettingsEventArgs> GlobalSettingsChanged
        {
            add { Events.AddHandler(GetEventKey(GlobalSettingsChangedEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(GlobalSettingsChangedEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<EntityEventArgs> FetchedEntity
        {
            add { Events.AddHandler(GetEventKey(FetchedEntityEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(FetchedEntityEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<EntityEventArgs> SubmittingEntity
        {
            add { Events.AddHandler(GetEventKey(SubmittingEntityEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(SubmittingEntityEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<EntityEventArgs> SubmittedEntity
        {
            add { Events.AddHandler(GetEventKey(SubmittedEntityEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(SubmittedEntityEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<ActiveConnectorEventArgs> CachedConnectors
        {
            add { Events.AddHandler(GetEventKey(CachedConnectorsEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(CachedConnectorsEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<DataSourceEventArgs> FetchedDataSources
        {
            add { Events.AddHandler(GetEventKey(FetchedDataSourcesEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(FetchedDataSourcesEvent), value); }
        }
        [ExcludeFromCodeCoverage]

        public event EventHandler<DataSourceFieldEventArgs> FetchedDataSourceFields
        {
            add { Events.AddHandler(GetEventKey(FetchedDataSourceFieldsEvent), value); }
            remove { Events.RemoveHandler(GetEventKey(FetchedDataSourceFieldsEvent), value); }
        }

        /// <summary>
        /// Callers pass these names to the raise methods; a misspelled name gets its own fresh
        /// token, so no handler runs.
        /// </summary>
        public const string ConnectorAddedEvent = "ConnectorAddedEvent";

        public const string ConnectorRemovedEvent = "ConnectorRemovedEvent";

        public const string GlobalSettingsChangedEvent = "GlobalSettingsChangedEvent";

        public const string FetchedEntityEvent = "FetchedEntityEvent";

        public const string SubmittingEntityEvent = "SubmittingEntityEvent";

        public const string SubmittedEntityEvent = "SubmittedEntityEvent";

        public const string CachedConnectorsEvent = "CachedConnectorsEvent";

        public const string FetchedDataSourcesEvent = "FetchedDataSourcesEvent";

        public const string FetchedDataSourceFieldsEvent = "FetchedDataSourceFieldsEvent";


        public static MarketingConnectorEvents Instance
        {
            get
            {
                // Double-checked locking: the unlocked check skips the lock once the instance
                // exists, and the second check stops two threads that both saw null from each
                // creating an instance.
                if (_instance == null)
                {
                    lock (_keyLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new MarketingConnectorEvents();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Gets the list of event handler delegates for this component class
        /// </summary>
        private EventHandlerList Events
        {
            get
            {
                if (_events == null)
                {
                    // Every add, remove and raise goes through this property, so all of them fail
                    // after Dispose.
                    throw new ObjectDisposedException(GetType().FullName);
                }
                return _events;
            }
        }

        /// <summary>
        /// Tokens are never removed, so each distinct name ever passed to a raise method stays as
        /// an entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _eventKeys = new ConcurrentDictionary<string, object>();

        //this will only need to run twice on first time and then the rest of the time is only read thread locks
        private object GetEventKey(string stringKey)
        {
            object eventKey;
            // The second lookup under the lock stops two threads from making different tokens for
            // one name, which would leave subscribers and raisers on separate keys.
            if (!_eventKeys.TryGetValue(stringKey, out eventKey))
            {
                lock (_keyLock)
                {
                    if (!_eventKeys.TryGetValue(stringKey, out eventKey))
                    {
                        eventKey = new object();
                        _eventKeys[stringKey] = eventKey;
                    }
                }
            }

            return eventKey;
        }

        #region Events

        public virtual void RaiseMarketingConnectorEvent(string key, ConnectorEventArgs eventArgs)
        {
            // The handler lookup happens inside the task, so it sees handlers as they are when the
            // task runs. The `as` cast yields null when the stored delegate type differs from the
            // args type. For example, raising ConnectorAddedEvent with EntityEventArgs finds an
            // EventHandler<ConnectorEventArgs>, so nothing runs. Handler exceptions stay in the
            // task, which nobody awaits.
            Task.Factory.StartNew(() => { (Events[GetEventKey(key)] as EventHandler<ConnectorEventArgs>)?.Invoke(this, eventArgs); });
        }

        public virtual void RaiseMarketingConnectorEvent(string key, RemovedConnectorEventArgs eventArgs)
        {
            Task.Factory.StartNew(() => { (Events[GetEventKey(key)] as EventHandler<RemovedConnectorEventArgs>)?.Invoke(this, eventArgs); });
        }

        public virtual void RaiseMarketingConnectorEvent(string key, GlobalSettingsEventArgs eventArgs)
        {
            Task.Factory.StartNew(() => { (Events[GetEventKey(key)] as EventHandler<GlobalSettingsEventArgs>)?.Invoke(this, eventArgs); });
        }

        public virtual void RaiseMarketingConnectorEvent(string key, EntityEventArgs eventArgs)
        {
            Task.Factory.StartNew(() => { (Events[GetEventKey(key)] as EventHandler<EntityEventArgs>)?.Invoke(this, eventArgs); });
        }

        /// <summary>
        /// Runs handlers on the calling thread, so their exceptions reach the caller and any
        /// changes they make to eventArgs are visible once this returns.
        /// </summary>
        public virtual void RaiseMarketingConnectorEventSync(string key, EntityEventArgs eventArgs)
        {
            (Events[GetEventKey(key)] as EventHandler<EntityEventArgs>)?.Invoke(this, eventArgs);
        }

        public virtual void RaiseMarketingConnectorEvent(string key, ActiveConnectorEventArgs eventArgs)
        {
            Task.Factory.StartNew(() => { (Events[GetEventKey(key)] as EventHandler<ActiveConnectorEventArgs>)?.Invoke(this, eventArgs); });
        }

        public virtual void RaiseMarketingConnectorEvent(string key, DataSourceEventArgs eventArgs)
        {
            Task.Factory.StartNew(() => { (Events[GetEventKey(key)] as EventHandler<DataSourceEventArgs>)?.Invoke(this, eventArgs); });
        }

        public virtual void RaiseMarketingConnectorEvent(string key, DataSourceFieldEventArgs eventArgs)
        {
            Task.Factory.StartNew(() => { (Events[GetEventKey(key)] as EventHandler<DataSourceFieldEventArgs>)?.Invoke(this, eventArgs); });
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared, so this only follows the standard dispose pattern.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_events != null)
                {
                    // Drops every subscription at once; a later add, remove or raise throws
                    // instead of silently doing nothing.
                    _events.Dispose();
                    _events = null;
                }

                // Clears the shared reference only when disposing the shared instance itself, so
                // disposing another instance leaves Instance intact.
                if (this == _instance)
                {
                    _instance = null;
                }
            }
        }

        #endregion

    }
}
