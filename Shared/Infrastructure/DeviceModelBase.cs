/*
 * Sets up a device model on top of an IDtmComponent and serves its release request. Initialize has
 * to run first. It stores the component, then builds the network data and four fixed helper
 * objects. Next it calls the overridable factories for the communication controller, child
 * channel, UI connector, message connector and child events. Finally it registers functions,
 * handles the dataset state and calls InitializeInternal. UpdateFunctions, BeginRelease and the
 * factories all read DtmComponent, so they depend on Initialize having stored it. Release runs as
 * a DTM operation in the "Release" group and waits for operations in every other group.
 */
using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.AccessControl;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Functions;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Dtm.ProcessImage;
using Fdt.Frame;

namespace Shared.Infrastructure
{
    public class DeviceModelBase : IDeviceModel
    {
        /// <summary>
        /// Assigned only in Initialize and null until then; every member that reaches the framework
        /// goes through it.
        /// </summary>
        public IDtmComponent DtmComponent { get; private set; }

        public void UpdateFunctions()
        {
            // Rebuilds the function set from CreateFunctions and hands it to the component, the
            // same call Initialize makes, so it can be repeated at any time after Initialize.
            DtmComponent.Functions.SetFunctions(CreateFunctions());
        }

        protected virtual FunctionInfo CreateFunctions()
        {
            return new FunctionInfo();
        }
        protected virtual void Release(bool deleteInstance)
        {
            // Waits for running DTM operations whose group is not "Release". BeginRelease starts
            // this very operation under "Release", so the filter keeps the release from being
            // among the operations it waits for.
            DtmComponent.DtmOperation.WaitAll(groupName => groupName != "Release");
        }
        protected virtual NetworkDataContainer CreateNetworkDataContainer()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Acts only on DatasetState.Created; any other state leaves the dataset untouched.
        /// </summary>
        private void ProcessDataset(DatasetState datasetState)
        {
            switch (datasetState)
            {
                case DatasetState.Created:
                    var lockResult = DtmComponent.Dataset.StartTransaction();
                    // The format id is written only while the dataset is locked, so a failed lock
                    // stops here with FdtOperationFailedException and nothing is changed.
                    if (!lockResult.IsLocked)
                    {
                        throw new FdtOperationFailedException("Locking of StartTransaction failed.");
                    }

                    // The format id comes from the device type that is currently active in the
                    // runtime information, so a new dataset is stamped with that type's format.
                    var deviceType = DtmComponent.RuntimeInformation.GetDeviceType(DtmComponent.RuntimeInformation.ActiveDeviceType);
                    DtmComponent.Dataset.FormatId = deviceType.DatasetFormatId.Value;

                    // Ends the transaction opened above; it is reached only after the lock
                    // succeeded and the format id was set.
                    DtmComponent.Dataset.CloseTransaction(true);

                    break;
            }
        }

        protected virtual IUserInterfaceConnector CreateUserInterfaceConnector()
        {
            return new UserInterfaceConnectorBase(DtmComponent);
        }

        protected virtual ICommunicationController CreateCommunicationController()
        {
            return new DeviceCommunicationControllerBase(this);
        }

        /// <summary>
        /// These three default to null, so the matching properties stay null unless a subclass
        /// returns an instance.
        /// </summary>
        protected virtual IDtmMessageConnector CreateDtmMessageConnector() { return null; }
        protected virtual ChildCommunicationChannel CreateChildCommunicationChannel() { return null; }
        protected virtual IChildDtmEvents CreateChildDtmEvents() { return null; }

        protected virtual void InitializeInternal()
        {
        }

        public IUserInterfaceConnector UserInterfaceConnector { get; protected set; }
        public ICommandFunction CommandFunction { get; }
        public IOnlineOperation OnlineOperations { get; }
        public IDtmMessageConnector DtmMessageConnector { get; private set; }
        public INetworkData NetworkData { get; private set; }
        public IInstanceData InstanceData { get; private set; }
        public IProcessData ProcessData { get; }
        public IProcessImage ProcessImage { get; }
        public INetworkInfoValidation NetworkInfoValidation { get; }
        public IDeviceCustomConfiguration DeviceCustomConfiguration { get; }
        public IInstanceCustomConfiguration InstanceCustomConfiguration { get; }
        public IReporting Reporting { get; private set; }
        public IHardwareInformation HardwareInformation { get; private set; }
        public IDeviceData DeviceData { get; }
        public IComparison Comparison { get; }
        public IPorts Ports { get; private set; }
        public ChildCommunicationChannel ChildCommunicationChannel { get; private set; }
        public IChildDtmEvents ChildDtmEvents { get; private set; }
        public ICommunicationController CommunicationController { get; private set; }

        public void Initialize(IDtmComponent dtmComponent, DatasetState datasetState, FdtList<ChangedTopologyNodes> newChildTopology, ProgressCallback progressCallback)
        {
            DtmComponent = dtmComponent ?? throw new ArgumentNullException(nameof(dtmComponent));

            // Built first, right after the component is stored. Whatever container
            // CreateNetworkDataContainer returns is what NetworkData exposes.
            NetworkData = CreateNetworkDataContainer();
            // These four are always the fixed implementations built on the component; unlike the
            // members below, no factory lets a subclass replace them.
            Reporting = new ReportingDummy(DtmComponent);
            HardwareInformation = new HardwareInformationDummy(DtmComponent);
            InstanceData = new InstanceDataDummy(DtmComponent);
            Ports = new PortsDummy(DtmComponent);

            // The factories run after the fixed members exist, so an override can use NetworkData,
            // Reporting and the others. The default controller receives this model itself.
            CommunicationController = CreateCommunicationController();
            ChildCommunicationChannel = CreateChildCommunicationChannel();
            UserInterfaceConnector = CreateUserInterfaceConnector();
            DtmMessageConnector = CreateDtmMessageConnector();
            ChildDtmEvents = CreateChildDtmEvents();
            // Functions are registered before the dataset is processed, so they are already in
            // place if the dataset step throws.
            DtmComponent.Functions.SetFunctions(CreateFunctions());
            ProcessDataset(datasetState);
            // Runs last, when every member set above is available to the subclass.
            InitializeInternal();
        }

        public IAsyncResult BeginCloseDeviceModelRoleAccess(Guid roleId, AsyncCallback callback, object asyncState)
        {
            throw new NotImplementedException();
        }

        public void EndCloseDeviceModelRoleAccess(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginRelease(bool deleteInstance, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            // The operation is started in group "Release", which is the group the Release wait
            // leaves out.
            var operation = new DtmOperation("DeviceModelBase.Release", context => Release(deleteInstance), callback, asyncState);
            DtmComponent.DtmOperation.Start("Release", operation, DtmOperationExecutionType.SingleParallelExecution);
            return operation;
        }

        public void EndRelease(IAsyncResult asyncResult)
        {
            // Completes the operation that BeginRelease returned.
            DtmOperation.End(asyncResult);
        }

        public IDeviceModelRoleAccess CreateDeviceModelRoleAccess(Guid roleId)
        {
            throw new NotImplementedException();
        }

        public void PossibleDeadlockDetected(DtmDiagnosticInformation diagnosticInformation)
        {
        }
    }
}
