// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;
using Fdt.Datatypes.Hart;
using Fdt.Datatypes.Hart.BASIC;
using Fdt.Dtm;
using Fdt.Dtm.Network.Hart;

namespace Fdt.Communication
{
    public delegate void AbortCallback(string abortMessage);

    public abstract class TransactionRequest
    {
    }

    public abstract class TransactionResponse
    {
    }

    public abstract class ConnectRequest
    {
    }

    public abstract class ConnectResponse
    {
    }

    public abstract class DisconnectRequest
    {
        protected DisconnectRequest(Guid communicationReference)
        {
            CommunicationReference = communicationReference;
        }

        public Guid CommunicationReference { get; }
    }

    public abstract class DisconnectResponse
    {
    }

    public interface IParentCommunication
    {
        IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progress, AsyncCallback callback, object asyncState);
        ConnectResponse EndConnect(IAsyncResult asyncResult);
        IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState);
        DisconnectResponse EndDisconnect(IAsyncResult asyncResult);
        IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState);
        FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult);
        void SetDeviceTypeCheckResult(DeviceTypeCheckResult result);
    }

    public interface IChildCommunication
    {
        IAsyncResult BeginConnect(string channelId, ConnectRequest request, ProgressCallback progress, AbortCallback abortCallback, AsyncCallback callback, object asyncState);
        void CancelConnect(IAsyncResult asyncResult);
        ConnectResponse EndConnect(IAsyncResult asyncResult);
        IAsyncResult BeginCommunicationRequest(string channelId, FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState);
        void CancelCommunicationRequest(IAsyncResult asyncResult);
        FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult);
        IAsyncResult BeginDisconnect(string channelId, DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState);
        DisconnectResponse EndDisconnect(IAsyncResult asyncResult);
    }
}

namespace Fdt.Communication.Hart
{
    public class HartTransactionRequest : TransactionRequest
    {
        public HartTransactionRequest(byte commandNumber)
        {
            CommandNumber = commandNumber;
        }

        public byte CommandNumber { get; }
        public byte[] CommunicationData { get; set; }
    }

    public class HartTransactionResponse : TransactionResponse
    {
        public byte CommandNumber { get; set; }
        public bool BurstFrame { get; set; }
        public HartStatus Status { get; set; }
        public byte[] CommunicationData { get; set; }
        public CommunicationError ErrorInformation { get; set; }
        public Guid CommunicationReference { get; set; }
    }

    public class HartStatus
    {
        public int CommandStatus { get; set; }
        public int CommunicationStatus { get; set; }
        public int DeviceStatus { get; set; }
    }

    public class HartConnectRequest : ConnectRequest
    {
        public HartConnectRequest(Guid protocolId, Guid dtmSystemTag, HartDeviceAddress deviceAddress)
        {
            ProtocolId = protocolId;
            DtmSystemTag = dtmSystemTag;
            DeviceAddress = deviceAddress;
        }

        public Guid ProtocolId { get; }
        public Guid DtmSystemTag { get; }
        public HartDeviceAddress DeviceAddress { get; }
    }

    public class HartConnectResponse : ConnectResponse
    {
        public HartConnectResponse(Guid communicationReference, int preambleCount, bool primaryMaster, HartDeviceAddress deviceAddress)
        {
            CommunicationReference = communicationReference;
            PreambleCount = preambleCount;
            PrimaryMaster = primaryMaster;
            DeviceAddress = deviceAddress;
        }

        public Guid CommunicationReference { get; }
        public int PreambleCount { get; }
        public bool PrimaryMaster { get; }
        public HartDeviceAddress DeviceAddress { get; }
    }

    public class HartDisconnectRequest : DisconnectRequest
    {
        public HartDisconnectRequest(Guid communicationReference)
            : base(communicationReference)
        {
        }

        public bool AbortPendingTransactions { get; set; }
    }

    public class HartDisconnectResponse : DisconnectResponse
    {
        public HartDisconnectResponse(Guid communicationReference)
        {
            CommunicationReference = communicationReference;
        }

        public Guid CommunicationReference { get; }
    }
}

namespace Fdt.Datatypes.Hart
{
    public class CommunicationError
    {
        public CommunicationErrors Error { get; set; }
        public string DtmSystemGuiLabel { get; set; }
        public string ErrorDescriptor { get; set; }
    }
}

namespace Fdt.Datatypes.Hart.BASIC
{
    public enum CommunicationErrors
    {
        Error8_InvalidResponse = 8,
        Error9_NoResponse = 9
    }
}
