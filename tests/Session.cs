using System.Linq;
using Fdt.Dtm;
using Frame;
using Melviza.Device.Dtm;
using Shared.Messages;

namespace Tests
{
    /// <summary>
    /// MireFen and Melviza loaded by the frame stand-in as the start loads them, with the HART
    /// device stand-in on Melviza's parent channel.
    /// </summary>
    internal class Session
    {
        public FrameApplication Frame { get; } = new FrameApplication();
        public DtmInstance MireFen { get; }
        public DtmInstance Melviza { get; }
        public HartDevice Device { get; }

        public Session(HartDevice device = null, bool connect = true)
        {
            MireFen = Frame.Load("MireFen", typeof(MireFen.Dtm.Configuration.DtmConfiguration).Assembly, typeof(MireFen.Dtm.DeviceModel).Assembly);
            Melviza = Frame.Load("Melviza", typeof(Melviza.Dtm.Configuration.DtmConfiguration).Assembly, typeof(Melviza.Dtm.Device.DeviceModel).Assembly);
            Device = device ?? new HartDevice();
            Melviza.Communication = Device;
            if (connect)
                Connect();
        }

        public CommunicationController Controller => (CommunicationController)Melviza.DeviceModel.CommunicationController;

        public void Connect()
        {
            Controller.StartCommunication(default(ConnectMode), default(DeviceTypeCheckMode));
            Melviza.WaitForOperations();
        }

        public void Disconnect()
        {
            Controller.EndStopCommunication(Controller.BeginStopCommunication(null, null, null));
        }

        public T Send<T>(DtmRequestMessage request) where T : DtmResponseMessage
        {
            return (T)Frame.Send(Melviza, request).Single();
        }

        public string[] Messages => Melviza.Events.OfType<UpdateLastMessage>().Select(message => message.LastMessage).ToArray();
    }
}
