// Stand-in for an FDT frame application: one hosted DTM instance and the services the frame
// hands it through IDtmComponent. No user interface is opened here (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Frame;

namespace Frame
{
    /// <summary>
    /// Plays the frame's side for one DTM: the instance hands itself out as each frame service, so
    /// the device model's calls land in these methods. Published functions, channels and UI events
    /// are only recorded, and events and log warnings are printed through the FrameApplication.
    /// GetDtm resolves another instance of the same frame by its system tag. The dataset lock is
    /// one flag: a transaction is granted only while the flag is clear, and any CloseTransaction
    /// clears it whatever commit is, with nothing stored.
    /// </summary>
    public class DtmInstance : IDtmComponent, IDtmFunctions, IRuntimeInformation, IDataset,
        IFrameApplication, ITopology, IChannels, IDtmLogger, IParentCommunicationChannel
    {
        private readonly FrameApplication _frame;
        private readonly DtmOperationController _operations = new DtmOperationController();
        private readonly object _datasetLock = new object();
        private bool _isLocked;

        public DtmInstance(FrameApplication frame, string label, IDtmConfiguration configuration, IDeviceModel deviceModel)
        {
            _frame = frame;
            DtmSystemGuiLabel = label;
            Configuration = configuration;
            DeviceModel = deviceModel;
            ActiveDeviceType = configuration.GetDeviceTypes(null).First().Identity.Id;
        }

        public IDtmConfiguration Configuration { get; }

        public IDeviceModel DeviceModel { get; }

        public FunctionInfo PublishedFunctions { get; private set; }

        public CommunicationChannelConfiguration[] CommunicationChannels { get; private set; }

        public List<DtmEventMessage> Events { get; } = new List<DtmEventMessage>();

        public IParentCommunication Communication { get; set; }

        public bool UseSequentialCommunication { get; set; }

        public Guid DtmSystemTag { get; } = Guid.NewGuid();

        public string DtmSystemGuiLabel { get; }

        public Guid ActiveDeviceType { get; }

        public Guid FormatId { get; set; }

        public IDtmOperationController DtmOperation => _operations;

        public IDtmLogger Logger => this;

        public IDtmFunctions Functions => this;

        public IParentCommunicationChannel ParentCommunicationChannel => this;

        public IRuntimeInformation RuntimeInformation => this;

        public IDataset Dataset => this;

        public IFrameApplication FrameApplication => this;

        public IChannels Channels => this;

        /// <summary>
        /// WPF does not run here, so no frame user interface is handed out.
        /// </summary>
        public IFrameUi FrameUi => null;

        public ITopology Topology => this;

        /// <summary>
        /// Initializes the DTM's device model as a new dataset.
        /// </summary>
        public void Initialize()
        {
            DeviceModel.Initialize(this, DatasetState.Created, new FdtList<ChangedTopologyNodes>(), null);
        }

        /// <summary>
        /// Waits until every operation started on this instance has ended.
        /// </summary>
        public void WaitForOperations()
        {
            _operations.WaitAll(groupName => true);
        }

        public void Release()
        {
            DeviceModel.EndRelease(DeviceModel.BeginRelease(false, null, null, null));
        }

        public TypeConfiguration GetDeviceType(Guid deviceTypeId)
        {
            return Configuration.GetDeviceType(deviceTypeId);
        }

        /// <summary>
        /// The lock is granted when no other transaction holds it.
        /// </summary>
        public IDatasetTransaction StartTransaction()
        {
            lock (_datasetLock)
            {
                bool granted = !_isLocked;
                _isLocked = true;
                return new DatasetTransaction(granted);
            }
        }

        public void CloseTransaction(bool commit)
        {
            lock (_datasetLock)
            {
                _isLocked = false;
            }
        }

        public void SendUiFunctionEvent(DtmEventMessage eventMessage)
        {
            lock (Events)
            {
                Events.Add(eventMessage);
            }

            _frame.Print(DtmSystemGuiLabel, "event " + global::Frame.FrameApplication.Describe(eventMessage));
        }

        public void SetFunctions(FunctionInfo functionInfo)
        {
            PublishedFunctions = functionInfo;
        }

        public void SetCommunicationChannels(CommunicationChannelConfiguration[] channels)
        {
            CommunicationChannels = channels;
        }

        public void LogWarning(object sender, string message)
        {
            _frame.Print(DtmSystemGuiLabel, "log " + message);
        }

        public IAsyncResult BeginGetDtm(Guid dtmSystemTag, AsyncCallback callback, object asyncState)
        {
            var operation = new DtmOperation<IDtmProxy>("GetDtm",
                context => new DtmProxy(_frame.Instances.Single(instance => instance.DtmSystemTag == dtmSystemTag)),
                callback, asyncState);
            _operations.Start(operation, DtmOperationExecutionType.SyncronousNotAbortable);
            return operation;
        }

        public IDtmProxy EndGetDtm(IAsyncResult asyncResult)
        {
            return DtmOperation<IDtmProxy>.End(asyncResult);
        }
    }

    public class DatasetTransaction : IDatasetTransaction
    {
        public DatasetTransaction(bool isLocked)
        {
            IsLocked = isLocked;
        }

        public bool IsLocked { get; }
    }

    /// <summary>
    /// Routes messages from another DTM to this instance's DtmMessageConnector.
    /// </summary>
    public class DtmProxy : IDtmProxy, IDtmMessaging
    {
        private readonly DtmInstance _instance;

        public DtmProxy(DtmInstance instance)
        {
            _instance = instance;
        }

        public IDtmMessaging DtmMessaging => this;

        public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests,
            ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState)
        {
            return _instance.DeviceModel.DtmMessageConnector.BeginProcessMessages(requests, progress, callback, asyncState);
        }

        public FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult)
        {
            var responses = new FdtList<DtmResponseMessage>();
            responses.AddRange(_instance.DeviceModel.DtmMessageConnector.EndProcessMessages(asyncResult));
            return responses;
        }

        public void Dispose()
        {
        }
    }
}
