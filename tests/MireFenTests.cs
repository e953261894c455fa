/*
 * Exercises MireFen as loaded next to Melviza in a Session built with connect set to false, so no
 * connection is ever started and every communication path is checked in its not-connected state.
 * The three properties reach into MireFen's device model and cast its child channel and controller
 * to their base types, so each test works on the objects the frame drives. xUnit builds a new
 * class instance per fact, so each test gets a fresh Session and topology changes from one test
 * never carry into another.
 */
using System;
using System.Linq;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.Functions;
using MireFen.Dtm;
using MireFen.Dtm.Enums;
using MireFen.Dtm.Messages;
using Shared.Messages;
using Xunit;

namespace Tests
{
    public class MireFenTests
    {
        /// <summary>
        /// Tag of MireFen's single communication channel, as the second test asserts; every child
        /// and topology call names the channel by it.
        /// </summary>
        private const string Channel = "channel";
        private readonly Session _session = new Session(connect: false);

        /// <summary>
        /// Expression-bodied, so it is looked up again on each access; the cast throws if the
        /// channel's communication is not a ChildCommunicationBase.
        /// </summary>
        private ChildCommunicationBase Child => (ChildCommunicationBase)_session.MireFen.DeviceModel.ChildCommunicationChannel.Communication;

        private IChildSubTopology Topology => _session.MireFen.DeviceModel.ChildCommunicationChannel.SubTopology;

        private CommunicationControllerBase Controller => (CommunicationControllerBase)_session.MireFen.DeviceModel.CommunicationController;

        [Fact]
        public void CatalogGivesIdentityAndItsOneDeviceType()
        {
            var configuration = new MireFen.Dtm.Configuration.DtmConfiguration();
            // Single throws unless the catalog yields exactly one device type, so this line alone
            // checks the count.
            var deviceType = configuration.GetDeviceTypes(null).Single();

            Assert.Equal("Example Communication Dtm", configuration.DtmIdentity.Name);
            Assert.Same(deviceType, configuration.GetDeviceType(deviceType.Identity.Id));
            // An unknown id makes GetDeviceType throw InvalidOperationException rather than return
            // null.
            Assert.Throws<InvalidOperationException>(() => configuration.GetDeviceType(Guid.NewGuid()));
        }

        [Fact]
        public void InstancePublishesItsFunctionChannelAndChildEvents()
        {
            Assert.Equal("Открыть окно", ((UiFunction)_session.MireFen.PublishedFunctions.FunctionItems.Single()).Label);
            Assert.Equal(Channel, _session.MireFen.CommunicationChannels.Single().Tag);
            Assert.NotNull(Child);

            var events = _session.MireFen.DeviceModel.ChildDtmEvents;
            // Called with Melviza's system tag and the HART protocol id; this step passes as long
            // as the call returns without throwing.
            events.AddressInfoChanged(_session.Melviza.DtmSystemTag, Fdt.Hart.HartBasicInfo.ProtocolId);
            Assert.Throws<NotImplementedException>(() => events.GeneralChildDataChanged(_session.Melviza.DtmSystemTag));
        }

        [Fact]
        public void PanelSettingsReachTheControllerAndChildCommunication()
        {
            // The test relies on the last response being the answer to
            // CheckConnectionStatusRequestMessage, since that is the one it casts.
            var responses = _session.Frame.Send(_session.MireFen,
                new ChangeComPortRequestMessage("COM7"),
                new ChangeCommunicationTimeoutInSecondsRequestMessage(4),
                new ChangeCommunicationRetriesNumberRequestMessage(2),
                new ChangeMasterTypeRequestMessage(MasterType.Secondary),
                new CheckConnectionStatusRequestMessage());

            // Port and timeout land on the controller, while retries and master type land on the
            // child communication, so one set of panel messages updates two objects.
            Assert.Equal("COM7", Controller.ComPortName);
            Assert.Equal(4, Controller.ConnectionTimeoutInSeconds);
            Assert.Equal(2, Child.CommunicationRetriesNumber);
            Assert.Equal(MasterType.Secondary, Child.MasterType);
            // Still false because this Session never started a connection.
            Assert.False(((CheckConnectionStatusResponseMessage)responses.Last()).IsConnected);
            // Unlike CheckConnectionStatusRequestMessage above, this request makes Send throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => _session.Frame.Send(_session.MireFen, new CheckIsConnectedRequestMessage()));
        }

        [Fact]
        public void DisconnectWhileNotConnectedCompletesQuietly()
        {
            // Begin and End are paired at once with no callbacks; stopping while never connected
            // must leave IsConnected false and raise no event on MireFen.
            Controller.EndStopCommunication(Controller.BeginStopCommunication(null, null, null));

            Assert.False(Controller.IsConnected);
            Assert.Empty(_session.MireFen.Events);
        }

        [Fact]
        public void ChildConnectIsRefusedWhileTheModemIsNotConnected()
        {
            // BeginConnect itself returns; the refusal only surfaces from EndConnect, as usual in
            // the Begin/End pattern.
            Assert.Throws<FdtConnectRefusedException>(() => Child.EndConnect(Child.BeginConnect(Channel, null, null, null, null, null)));

            // The async state comes back unchanged on the IAsyncResult even though the request
            // fails later in EndCommunicationRequest.
            var request = Child.BeginCommunicationRequest(Channel, null, Guid.Empty, null, null, "state");
            Assert.Equal("state", request.AsyncState);
            Assert.Throws<FdtOperationFailedException>(() => Child.EndCommunicationRequest(request));
        }

        [Fact]
        public void ChildTopologyValidatesAddsAndRemoves()
        {
            // Melviza's system tag serves as the child id throughout, and the order matters:
            // removal is tried before the add, validated after it, and validated again after the
            // removal.
            Guid child = _session.Melviza.DtmSystemTag;
            // Removing a child that was never added fails with FdtOperationFailedException,
            // whereas validating removal of an unknown id below throws
            // FdtConfigurationErrorException.
            Assert.Throws<FdtOperationFailedException>(() => Topology.EndChildRemoved(Topology.BeginChildRemoved(Channel, child, null, null)));
            Assert.True(Topology.EndValidateAddChild(Topology.BeginValidateAddChild(Channel, null, child, Guid.Empty, null, null)));
            Topology.EndChildAdded(Topology.BeginChildAdded(Channel, null, child, Guid.Empty, null, null));

            // Validating removal of an id that was never added throws instead of returning false.
            Assert.Throws<FdtConfigurationErrorException>(() => Topology.EndValidateRemoveChild(Topology.BeginValidateRemoveChild(Channel, Guid.NewGuid(), null, null)));
            Assert.True(Topology.EndValidateRepositionChild(Topology.BeginValidateRepositionChild(Channel, child, Guid.Empty, null, null)));
            Topology.EndChildRepositioned(Topology.BeginChildRepositioned(Channel, child, Guid.Empty, null, null));
            Assert.True(Topology.EndValidateRemoveChild(Topology.BeginValidateRemoveChild(Channel, child, null, null)));
            Topology.EndChildRemoved(Topology.BeginChildRemoved(Channel, child, null, null));
            // After the removal the child is unknown again, so the validation that succeeded
            // before it now throws.
            Assert.Throws<FdtConfigurationErrorException>(() => Topology.EndValidateRemoveChild(Topology.BeginValidateRemoveChild(Channel, child, null, null)));
        }

        [Fact]
        public void ChildTopologyRefusesAddsPastItsLimit()
        {
            // Adds 65 distinct children without validating; ChildAdded accepts all of them, and
            // only the validation afterwards reports the limit, by returning false rather than
            // throwing.
            for (int count = 0; count < 65; count++)
            {
                Topology.EndChildAdded(Topology.BeginChildAdded(Channel, null, Guid.NewGuid(), Guid.Empty, null, null));
            }

            Assert.False(Topology.EndValidateAddChild(Topology.BeginValidateAddChild(Channel, null, Guid.NewGuid(), Guid.Empty, null, null)));
        }

        [Fact]
        public void SetChildrenAddressesAsksTheLastChildToOpenItsAddressDialog()
        {
            // Melviza becomes the only, and so the last, child on the channel before the address
            // request is made.
            Topology.EndChildAdded(Topology.BeginChildAdded(Channel, null, _session.Melviza.DtmSystemTag, Guid.Empty, null, null));
            var addresses = new FdtList<Fdt.Frame.DeviceAddressInfo>();

            // The frame stand-in has no frame UI (WPF), so the request stops where Melviza opens the dialog.
            var failure = Assert.Throws<NullReferenceException>(() =>
                Topology.EndSetChildrenAddresses(Topology.BeginSetChildrenAddresses(Channel, addresses, default(Fdt.Frame.SetDeviceAddressMethod), null, null, null)));
            // The stack trace shows the failure came from Melviza's message connector, which
            // proves the request got past MireFen and reached the child.
            Assert.Contains("Melviza.Device.Dtm.DtmMessageConnector.ProcessDtmMessage", failure.StackTrace);
        }
    }
}
