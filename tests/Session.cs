/*
 * Builds one test environment: the frame application loads MireFen and Melviza from their
 * assemblies, Melviza's parent communication is set to a Line wrapping a HartDevice, and unless
 * told otherwise the connection is started before the constructor returns. Tests then drive
 * Melviza through Controller, Send and Messages, and can reshape device answers through
 * Line.Answer. Line forwards every call to the device and alters only the result of
 * EndCommunicationRequest.
 */
using System;
using System.Linq;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Frame;
using Melviza.Device.Dtm;
using Shared.Messages;

namespace Tests
{
    /// <summary>
    /// MireFen and Melviza loaded by the frame stand-in as the start loads them, with the HART
    /// device stand-in on Melviza's parent channel, behind a line that a test can break.
    /// </summary>
    internal class Session
    {
        public FrameApplication Frame { get; } = new FrameApplication();
        public DtmInstance MireFen { get; }
        public DtmInstance Melviza { get; }
        public HartDevice Device { get; }
        public Line Line { get; }

        /// <summary>
        /// A caller may pass its own HartDevice to prepare device state; null gets a new default
        /// one, and connect false leaves Melviza loaded but not communicating.
        /// </summary>
        public Session(HartDevice device = null, bool connect = true)
        {
            MireFen = Frame.Load("MireFen", typeof(MireFen.Dtm.Configuration.DtmConfiguration).Assembly, typeof(MireFen.Dtm.DeviceModel).Assembly);
            Melviza = Frame.Load("Melviza", typeof(Melviza.Dtm.Configuration.DtmConfiguration).Assembly, typeof(Melviza.Dtm.Device.DeviceModel).Assembly);
            Device = device ?? new HartDevice();
            Line = new Line(Device);
            // Set before Connect is called, so starting communication already goes through the
            // Line.
            Melviza.Communication = Line;
            if (connect)
                Connect();
        }

        /// <summary>
        /// Expression-bodied, so it is read again on each access; the cast throws if Melviza's
        /// controller is not a CommunicationController.
        /// </summary>
        public CommunicationController Controller => (CommunicationController)Melviza.DeviceModel.CommunicationController;

        public void Connect()
        {
            // Starts with default connect and type-check modes, then waits on Melviza's operations
            // so tests begin after the work that StartCommunication set off.
            Controller.StartCommunication(default(ConnectMode), default(DeviceTypeCheckMode));
            Melviza.WaitForOperations();
        }

        public void Disconnect()
        {
            // Disconnects synchronously: End is called right away on the Begin result, with no
            // callbacks.
            Controller.EndStopCommunication(Controller.BeginStopCommunication(null, null, null));
        }

        public T Send<T>(DtmRequestMessage request) where T : DtmResponseMessage
        {
            // Single throws unless Melviza answers with exactly one response, and the cast throws
            // if that response is not a T.
            return (T)Frame.Send(Melviza, request).Single();
        }

        /// <summary>
        /// Text of every UpdateLastMessage event Melviza has raised so far, in the order Events
        /// holds them.
        /// </summary>
        public string[] Messages => Melviza.Events.OfType<UpdateLastMessage>().Select(message => message.LastMessage).ToArray();
    }

    /// <summary>
    /// Passes everything to the device, and hands each response list through Answer.
    /// </summary>
    internal class Line : IParentCommunication
    {
        private readonly HartDevice _device;

        public Line(HartDevice device)
        {
            _device = device;
        }

        /// <summary>
        /// Defaults to passing the list through unchanged; a test may replace it to alter or drop
        /// responses, and Melviza then sees the result as the device's answer.
        /// </summary>
        public Func<FdtList<TransactionResponse>, FdtList<TransactionResponse>> Answer { get; set; } = responses => responses;

        public IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progress, AsyncCallback callback, object asyncState) =>
            _device.BeginConnect(request, abortCallback, progress, callback, asyncState);

        public ConnectResponse EndConnect(IAsyncResult asyncResult) => _device.EndConnect(asyncResult);

        public IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState) =>
            _device.BeginDisconnect(request, progress, callback, asyncState);

        public DisconnectResponse EndDisconnect(IAsyncResult asyncResult) => _device.EndDisconnect(asyncResult);

        public IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid communicationReference,
            ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState) =>
            _device.BeginCommunicationRequest(requests, communicationReference, progress, callback, asyncState);

        /// <summary>
        /// Only this End method goes through Answer; connect and disconnect results reach the
        /// caller untouched.
        /// </summary>
        public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult) => Answer(_device.EndCommunicationRequest(asyncResult));

        public void SetDeviceTypeCheckResult(DeviceTypeCheckResult result) => _device.SetDeviceTypeCheckResult(result);
    }
}
