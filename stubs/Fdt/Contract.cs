// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;
using System.Collections.Generic;
using System.Windows;
using Fdt.Communication;
using Fdt.Dtm.AccessControl;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Functions;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Dtm.ProcessImage;
using Fdt.Dtm.Ui;
using Fdt.Frame;

namespace Fdt.Dtm.CommonComponent.Contract
{
    // Services the frame hands to a DTM instance.

    public interface IDtmComponent
    {
        IDtmOperationController DtmOperation { get; }
        IDtmLogger Logger { get; }
        IDtmFunctions Functions { get; }
        IParentCommunicationChannel ParentCommunicationChannel { get; }
        IRuntimeInformation RuntimeInformation { get; }
        IDataset Dataset { get; }
        IFrameApplication FrameApplication { get; }
        IChannels Channels { get; }
    }

    public interface IDtmLogger
    {
        void LogWarning(object sender, string message);
    }

    public interface IDtmFunctions
    {
        void SendUiFunctionEvent(DtmEventMessage eventMessage);
        void SetFunctions(FunctionInfo functionInfo);
    }

    public interface IParentCommunicationChannel
    {
        IParentCommunication Communication { get; }
        bool UseSequentialCommunication { get; set; }
    }

    public interface IRuntimeInformation
    {
        Guid DtmSystemTag { get; }
        string DtmSystemGuiLabel { get; }
        Guid ActiveDeviceType { get; }
        TypeConfiguration GetDeviceType(Guid deviceTypeId);
    }

    public interface IDataset
    {
        IDatasetTransaction StartTransaction();
        Guid FormatId { get; set; }
        void CloseTransaction(bool commit);
    }

    public interface IDatasetTransaction
    {
        bool IsLocked { get; }
    }

    public interface IFrameApplication
    {
        IFrameUi FrameUi { get; }
        ITopology Topology { get; }
    }

    public interface IFrameUi
    {
        MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button);
        IAsyncResult BeginOpenDtmUiModal(UiFunction function, AsyncCallback callback, object asyncState);
        void EndOpenDtmUiModal(IAsyncResult asyncResult);
    }

    public interface ITopology
    {
        IAsyncResult BeginGetDtm(Guid dtmSystemTag, AsyncCallback callback, object asyncState);
        IDtmProxy EndGetDtm(IAsyncResult asyncResult);
    }

    public interface IChannels
    {
        void SetCommunicationChannels(CommunicationChannelConfiguration[] channels);
    }

    public interface IDtmMessaging
    {
        IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState);
        FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult);
    }

    // Services a DTM instance offers to the frame.

    public interface IDeviceModel
    {
        IUserInterfaceConnector UserInterfaceConnector { get; }
        ICommandFunction CommandFunction { get; }
        IOnlineOperation OnlineOperations { get; }
        IDtmMessageConnector DtmMessageConnector { get; }
        INetworkData NetworkData { get; }
        IInstanceData InstanceData { get; }
        IProcessData ProcessData { get; }
        IProcessImage ProcessImage { get; }
        INetworkInfoValidation NetworkInfoValidation { get; }
        IDeviceCustomConfiguration DeviceCustomConfiguration { get; }
        IInstanceCustomConfiguration InstanceCustomConfiguration { get; }
        IReporting Reporting { get; }
        IHardwareInformation HardwareInformation { get; }
        IDeviceData DeviceData { get; }
        IComparison Comparison { get; }
        IPorts Ports { get; }
        ChildCommunicationChannel ChildCommunicationChannel { get; }
        IChildDtmEvents ChildDtmEvents { get; }
        ICommunicationController CommunicationController { get; }
        void Initialize(IDtmComponent dtmComponent, DatasetState datasetState, FdtList<ChangedTopologyNodes> newChildTopology, ProgressCallback progressCallback);
        IAsyncResult BeginCloseDeviceModelRoleAccess(Guid roleId, AsyncCallback callback, object asyncState);
        void EndCloseDeviceModelRoleAccess(IAsyncResult asyncResult);
        IAsyncResult BeginRelease(bool deleteInstance, ProgressCallback progress, AsyncCallback callback, object asyncState);
        void EndRelease(IAsyncResult asyncResult);
        IDeviceModelRoleAccess CreateDeviceModelRoleAccess(Guid roleId);
        void PossibleDeadlockDetected(DtmDiagnosticInformation diagnosticInformation);
    }

    public interface ICommunicationController
    {
        void StartCommunication(ConnectMode onlineConnectMode, DeviceTypeCheckMode deviceTypeCheckMode);
        IAsyncResult BeginStopCommunication(ProgressCallback progress, AsyncCallback callback, object asyncState);
        void EndStopCommunication(IAsyncResult asyncResult);
    }

    public interface IHardwareInformation
    {
        IAsyncResult BeginHardwareScan(Guid protocolId, ProgressCallback progress, AsyncCallback callback, object asyncState);
        void CancelHardwareScan(IAsyncResult asyncResult);
        DeviceScanInfo EndHardwareScan(IAsyncResult asyncResult);
    }

    public interface ICommandFunction
    {
    }

    public interface IOnlineOperation
    {
    }

    public interface INetworkInfoValidation
    {
    }

    public interface IDeviceCustomConfiguration
    {
    }

    public interface IInstanceCustomConfiguration
    {
    }

    public interface IComparison
    {
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.Topology
{
    public interface IDtmMessageConnector
    {
        IEnumerable<Type> KnownMessageTypes { get; }
        IAsyncResult BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, AsyncCallback callback, object asyncState);
        void CancelProcessMessages(IAsyncResult asyncResult);
        IEnumerable<DtmResponseMessage> EndProcessMessages(IAsyncResult asyncResult);
    }

    public interface IChildSubTopology
    {
        IAsyncResult BeginChildAdded(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);
        void EndChildAdded(IAsyncResult asyncResult);
        IAsyncResult BeginChildRemoved(string channelId, Guid dtmSystemTag, AsyncCallback callback, object asyncState);
        void EndChildRemoved(IAsyncResult asyncResult);
        IAsyncResult BeginChildRepositioned(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);
        void EndChildRepositioned(IAsyncResult asyncResult);
        IAsyncResult BeginSetChildrenAddresses(string channelId, FdtList<DeviceAddressInfo> addressList, SetDeviceAddressMethod setAddressMode, ProgressCallback progress, AsyncCallback callback, object asyncState);
        FdtList<DeviceAddressInfo> EndSetChildrenAddresses(IAsyncResult asyncResult);
        IAsyncResult BeginValidateAddChild(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);
        bool EndValidateAddChild(IAsyncResult asyncResult);
        IAsyncResult BeginValidateRemoveChild(string channelId, Guid dtmSystemTag, AsyncCallback callback, object asyncState);
        bool EndValidateRemoveChild(IAsyncResult asyncResult);
        IAsyncResult BeginValidateRepositionChild(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);
        bool EndValidateRepositionChild(IAsyncResult asyncResult);
    }

    public class ChildCommunicationChannel
    {
        public ChildCommunicationChannel(IChildCommunication communication, IChildSubTopology subTopology)
        {
            Communication = communication;
            SubTopology = subTopology;
        }

        public IChildCommunication Communication { get; }
        public IChildSubTopology SubTopology { get; }
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.UserInterface
{
    public delegate void DtmEventsHandler(FdtList<DtmEventMessage> eventMessages);

    public interface IUserInterfaceConnector
    {
        IEnumerable<Type> KnownMessageTypes { get; }
        IAsyncResult BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, AsyncCallback callback, object asyncState);
        void CancelProcessMessages(IAsyncResult asyncResult);
        IEnumerable<DtmResponseMessage> EndProcessMessages(IAsyncResult asyncResult);
        void RegisterUserInterface(int functionId, Guid invokeId);
        void UnregisterUserInterface(Guid invokeId);
    }

    public interface IUserInterfaceFunction
    {
        string DtmSystemGuiLabel { get; set; }
        UiOperationMode OperationMode { get; }
        IAsyncResult BeginInitialize(IUserInterfaceFunctionComponent userInterfaceFunctionComponent, ProgressCallback progress, AsyncCallback callback, object asyncState);
        void EndInitialize(IAsyncResult asyncResult);
        IAsyncResult BeginClose(ProgressCallback progress, AsyncCallback callback, object asyncState);
        void EndClose(IAsyncResult asyncResult);
        void ControlLoaded();
        void Release();
        object CreateControl();
        void InvokeStandardAction(StandardActionId action);
        void InvokeCustomAction(int actionId);
        void PossibleDeadlockDetected(DtmDiagnosticInformation diagnosticInformation);
    }

    public interface IUserInterfaceFunctionComponent
    {
        IDtmUiMessaging DtmUiMessaging { get; }
        IDtmOperationController DtmOperation { get; }
        IDtmLogger Logger { get; }
        IUserInterfaceFunctionController Function { get; }
        IFrameUi FrameUi { get; }
    }

    public interface IDtmUiMessaging : IDtmMessaging
    {
        event DtmEventsHandler DtmSpecificEventOccured;
    }

    public interface IUserInterfaceFunctionController
    {
    }
}
