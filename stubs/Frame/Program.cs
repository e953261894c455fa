// Stand-in for an FDT frame application: the start. It hosts MireFen and Melviza, places Melviza
// under MireFen's channel on the HART device stand-in, and runs one session.
using System;
using System.Text;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Melviza.Device.Dtm.Messages;
using MireFen.Dtm.Enums;
using MireFen.Dtm.Messages;
using Shared.Messages;

namespace Frame
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            string comPort = args.Length > 0 ? args[0] : "COM1";
            var frame = new FrameApplication();

            DtmInstance mireFen = frame.Load("MireFen", typeof(MireFen.Dtm.Configuration.DtmConfiguration).Assembly,
                typeof(MireFen.Dtm.DeviceModel).Assembly);
            frame.PrintCatalog(mireFen);
            DtmInstance melviza = frame.Load("Melviza", typeof(Melviza.Dtm.Configuration.DtmConfiguration).Assembly,
                typeof(Melviza.Dtm.Device.DeviceModel).Assembly);
            frame.PrintCatalog(melviza);

            // The MireFen panel pushes its defaults, then the chosen port, then asks for the status.
            SendAndPrint(frame, mireFen,
                new ChangeCommunicationTimeoutInSecondsRequestMessage(3),
                new ChangeCommunicationRetriesNumberRequestMessage(3),
                new ChangeMasterTypeRequestMessage(MasterType.Primary),
                new ChangeComPortRequestMessage(comPort),
                new CheckConnectionStatusRequestMessage());

            var subTopology = mireFen.DeviceModel.ChildCommunicationChannel.SubTopology;
            const string channel = "channel";
            if (subTopology.EndValidateAddChild(subTopology.BeginValidateAddChild(channel, null, melviza.DtmSystemTag, Guid.Empty, null, null)))
            {
                subTopology.EndChildAdded(subTopology.BeginChildAdded(channel, null, melviza.DtmSystemTag, Guid.Empty, null, null));
                frame.Print("MireFen", "child Melviza added to \"" + channel + "\"");
            }

            melviza.Communication = new HartDevice();
            var melvizaController = melviza.DeviceModel.CommunicationController;
            melvizaController.StartCommunication(default(ConnectMode), default(DeviceTypeCheckMode));
            melviza.WaitForOperations();

            // The requests Melviza's window sends when it opens.
            SendAndPrint(frame, melviza,
                new CheckIsConnectedRequestMessage(),
                new ReadMelvizaDeviceInfoRequestMessage(),
                new ReadAdditionalDeviceInfoRequestMessage(),
                new ReadSensorInfoRequestMessage(),
                new SetPvSimulationValueRequestMessage(false, 0),
                new ReadMeasureRequestMessage(),
                new ReadMeasureSettingsRequestMessage(),
                new ReadAlarmSettingsRequestMessage(),
                new ReadCurrentLoopFilterRequestMessage(),
                new ReadWriteProtectionStatusRequestMessage(),
                new ReadPeakDetectorRequestMessage(),
                new ReadAdditionalDeviceStatusRequestMessage());

            melvizaController.EndStopCommunication(melvizaController.BeginStopCommunication(null, null, null));
            SendAndPrint(frame, melviza, new CheckIsConnectedRequestMessage());

            melviza.Release();
            frame.Print("Melviza", "released");
            mireFen.Release();
            frame.Print("MireFen", "released");
            return 0;
        }

        private static void SendAndPrint(FrameApplication frame, DtmInstance instance, params DtmRequestMessage[] requests)
        {
            foreach (var request in requests)
            {
                frame.Print(instance.DtmSystemGuiLabel, "request " + request.GetType().Name);
                frame.Print(instance.DtmSystemGuiLabel, "response " + FrameApplication.Describe(frame.Send(instance, request)[0]));
            }
        }
    }
}
