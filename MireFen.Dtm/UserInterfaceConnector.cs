/*
 * Answers request messages from the user interface by writing settings into the device's
 * communication objects and returning a matching response. It also lists every message type
 * exchanged with the interface. Port name and response timeout go to the communication controller,
 * and retry count and master type go to the child communication. The values are only stored here:
 * the controller reads the port name when it next connects and the timeout on each Send.
 */
using System;
using System.Collections.Generic;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using MireFen.Dtm.Messages;
using Shared.Infrastructure;
using Shared.Messages;

namespace MireFen.Dtm
{
    public class UserInterfaceConnector : UserInterfaceConnectorBase
    {
        private readonly DeviceModel _deviceModel;
        private readonly CommunicationControllerBase _communicationController;
        private readonly ChildCommunicationBase _childCommunication;

        public UserInterfaceConnector(DeviceModel deviceModel) : base(deviceModel.DtmComponent)
        {
            _deviceModel = deviceModel;
            // Both references are cast once from the model, so the model must already hold the
            // concrete types DeviceModel creates.
            _communicationController = (CommunicationControllerBase)_deviceModel.CommunicationController;
            _childCommunication = (ChildCommunicationBase)_deviceModel.ChildCommunicationChannel.Communication;
        }
        public override DtmResponseMessage ProcessUiMessage(DtmRequestMessage request)
        {
            switch (request)
            {
                case ChangeComPortRequestMessage message:
                    // A new port name does not reopen an open port; it takes effect on the next
                    // connect.
                    _communicationController.ComPortName = message.NewComPort;
                    return new ChangeComPortResponseMessage();
                case CheckConnectionStatusRequestMessage _:
                    return new CheckConnectionStatusResponseMessage(_communicationController.IsConnected);
                case ChangeCommunicationTimeoutInSecondsRequestMessage message:
                    _communicationController.ConnectionTimeoutInSeconds = message.CommunicationTimeoutInSeconds;
                    return new ChangeCommunicationTimeoutInSecondsResponseMessage();
                case ChangeCommunicationRetriesNumberRequestMessage message:
                    _childCommunication.CommunicationRetriesNumber = message.CommunicationRetriesNumber;
                    return new ChangeCommunicationRetriesNumberResponseMessage();
                case ChangeMasterTypeRequestMessage message:
                    _childCommunication.MasterType = message.MasterType;
                    return new ChangeMasterTypeResponseMessage();

                default:
                    // Any request type not matched above is rejected with ArgumentException.
                    throw new ArgumentException();
            }
        }
        public override List<Type> GetKnownMessageTypes()
        {
            // UpdateConnectionStatusMessage has no request here, since the controller pushes it as
            // a UI event on connect and disconnect.
            return new List<Type>
            {
                typeof(ChangeComPortRequestMessage),
                typeof(ChangeComPortResponseMessage),
                typeof(UpdateConnectionStatusMessage),
                typeof(CheckConnectionStatusRequestMessage),
                typeof(CheckConnectionStatusResponseMessage),
                typeof(ChangeCommunicationTimeoutInSecondsRequestMessage),
                typeof(ChangeCommunicationTimeoutInSecondsResponseMessage),
                typeof(ChangeCommunicationRetriesNumberRequestMessage),
                typeof(ChangeCommunicationRetriesNumberResponseMessage),
                typeof(ChangeMasterTypeRequestMessage),
                typeof(ChangeMasterTypeResponseMessage),
            };
        }
    }
}
