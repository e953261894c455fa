/*
 * Routes each request from the device's UI functions to the device model's communication
 * controller and returns that controller's response as the answer. DeviceModel builds one
 * connector for itself in CreateUserInterfaceConnector, and the constructor takes the controller
 * from that model. ProcessUiMessage selects a case by the request's runtime type. Two requests are
 * answered here without a controller command. The polling address range is read from the model's
 * HART network data. An address change writes the new short address into that network data and
 * then passes the same address object to the controller. GetKnownMessageTypes lists every request,
 * response and event type that crosses between DTM and UI.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Enums;
using Fdt.Dtm.Network;
using Fdt.Hart;
using Melviza.Device.Dtm.Messages;
using Melviza.Dtm.Device;
using Shared.Infrastructure;
using Shared.Messages;

namespace Melviza.Device.Dtm
{
    /// <summary>
    /// One instance per device model, so both fields below belong to the model that created it.
    /// </summary>
    public class UserInterfaceConnector : UserInterfaceConnectorBase
    {
        /// <summary>
        /// Kept so that each address request reads the model's current network data instead of a
        /// copy taken at construction.
        /// </summary>
        private readonly DeviceModel _deviceModel;
        /// <summary>
        /// Set once in the constructor and used by every case that sends a device command.
        /// </summary>
        private readonly CommunicationController _communicationController;
       

        /// <summary>
        /// deviceModel must not be null, because its DtmComponent is read before the constructor
        /// body runs.
        /// </summary>
        public UserInterfaceConnector(DeviceModel deviceModel):base(deviceModel.DtmComponent)
        {
            // The model is stored before the controller is read from it, because the cast on the
            // next line goes through this field.
            _deviceModel = deviceModel;
            // The cast throws if the model holds another controller type, so this connector works
            // only with CommunicationController.
            _communicationController = (CommunicationController) _deviceModel.CommunicationController;
        }


        /// <summary>
        /// Each request type maps to one controller call whose response is returned as is; an
        /// unknown type throws FdtInvalidStateException.
        /// </summary>
        public override DtmResponseMessage ProcessUiMessage(DtmRequestMessage request)
        {
            // Type patterns never match null, so a null request goes to the default branch and
            // throws like an unknown type.
            switch (request)
            {
                // The read requests carry no payload, so the case only needs the type and discards
                // the variable.
                case ReadMelvizaDeviceInfoRequestMessage _:
                    return _communicationController.ReadDeviceInfo();

                case ReadAdditionalDeviceInfoRequestMessage _:
                    return _communicationController.ReadAdditionalDeviceInfo();

                // MelvizaFunction.WriteAdditionalInfo fills this request with the view model's
                // current DeviceParameters.
                case WriteAdditionalDeviceInfoRequestMessage writeAdditionalDeviceInfoRequestMessage:

                    // The object is forwarded without any check of its fields here.
                    return _communicationController.WriteAdditionalDeviceInfo(writeAdditionalDeviceInfoRequestMessage
                        .AdditionalDeviceInfo);

                case ReadSensorInfoRequestMessage _:

                    return _communicationController.ReadSensorInfo();

                // AddressFunction.ControlLoaded sends this request and builds its address list
                // from the reply.
                case GetPollingAddressRangeRequestMessage _:
                {
                    // The range comes from the first HART network data item, so at least one must
                    // exist.
                    NetworkDataInfo networkDataInfo = _deviceModel.NetworkData.GetNetworkDataInfo(HartBasicInfo.ProtocolId);

                    // The cast throws InvalidCastException if the first item is not HART network
                    // data.
                    var networkData = (NetworkData<Fdt.Dtm.Network.Hart.HartNetworkData>)networkDataInfo.NetworkDataItems[0];

                    // Value is read directly, so a missing polling address range throws instead of
                    // returning an empty answer.
                    return new GetPollingAddressRangeResponseMessage(networkData.ProtocolSpecificNetworkData.PollingAddressRange.Value);
                }
                // The new short address is stored in the frame's address info first and then
                // handed to the controller, so both hold the same address.
                case ChangeDeviceAddressRequestMessage changeDeviceAddressRequestMessage:
                {
                    // The new address is written into this object, and the same object is then
                    // passed back through SetAddressInfo below.
                    var addressInfo = _deviceModel.NetworkData.GetAddressInfo(HartBasicInfo.ProtocolId);


                    // Only the first HART device address is changed; the cast fails if it is not a
                    // HART address.
                    var deviceAddress =
                        (DeviceAddress<Fdt.Dtm.Network.Hart.HartDeviceAddress>) (addressInfo
                            .DeviceAddresses[0]);

                    // No range check is made here. AddressFunction offers 0 for a single-address
                    // device and 0 to 63 otherwise. If the user picks 5, ShortAddress becomes 5.
                    deviceAddress.ProtocolSpecificDeviceAddress.ShortAddress =
                        changeDeviceAddressRequestMessage.Address;

                    // SetAddressInfo is called after the change because the address object may not
                    // be the one the frame holds.
                    _deviceModel.NetworkData.SetAddressInfo(addressInfo);

                    // The controller gets the same HART address object, so later commands go to
                    // the new short address.
                    _communicationController.DeviceAddress =
                        deviceAddress.ProtocolSpecificDeviceAddress;


                    // The empty response is the only success signal. AddressFunction shows the
                    // changed-address text when exactly this message comes back.
                    return new ChangeDeviceAddressResponseMessage();
                }
                case ReadMeasureRequestMessage _:

                    return _communicationController.ReadMeasure();

                // Both the enable flag and the PV value come straight from
                // MelvizaFunction.SetPvSimulationValue.
                case SetPvSimulationValueRequestMessage setPvSimulationValueRequestMessage:
                    return _communicationController.SetPvSimulationValue(
                        setPvSimulationValueRequestMessage.EnableSimulation,
                        setPvSimulationValueRequestMessage.PvValue);

                case ReadRawPvRequestMessage _:

                    return _communicationController.ReadRawPv();

                // MelvizaFunction captures the type, raw reading and reference value before
                // sending, so these three fields hold the values that were on screen at that
                // moment.
                case AdjustMeasurementRequestMessage adjustMeasurementRequestMessage:

                    return _communicationController.AdjustMeasurement(
                        adjustMeasurementRequestMessage.AdjustmentType,
                        adjustMeasurementRequestMessage.Raw,
                        adjustMeasurementRequestMessage.Etalon);

                // The request and controller names are spelled this way on both sides, so the same
                // spelling is needed to match them.
                case ResetMeasurmentsAdjustmentRequestMessage _:

                    return _communicationController.ResetMeasurmentsAdjustment();

                // Carries no value. After a success, the UI reads the measure settings again to
                // show the range the device set.
                case SetPvLowerRangeRequestMessage _:

                    return _communicationController.SetPvLowerRange();

                // Handled like the lower range: no payload, and the UI reads the settings back
                // after a success.
                case SetPvUpperRangeRequestMessage _:

                    return _communicationController.SetPvUpperRange();

                case ReadMeasureSettingsRequestMessage _:

                    return _communicationController.ReadMeasureSettings();

                // The whole settings object from the view model is forwarded. The UI then replaces
                // its copy with the settings in the response.
                case WriteMeasureSettingsRequestMessage writeMeasureSettingsRequestMessage:

                    return _communicationController.WriteMeasureSettings(
                        writeMeasureSettingsRequestMessage.MeasureSettings);

                // After a success, the UI reads both the settings and the current measurement
                // again, because values in the old unit no longer hold.
                case WriteUnitCodeRequestMessage writeUnitCodeRequestMessage:
  
                    return _communicationController.WriteUnitCode(writeUnitCodeRequestMessage.UnitCode);

                // Minimum and maximum are passed to the controller unchanged; any check of their
                // order is left to it.
                case WriteRangeForcelyRequestMessage writeRangeForcelyRequestMessage:

                    return _communicationController.WriteRangeForcely(writeRangeForcelyRequestMessage.MinValue, writeRangeForcelyRequestMessage.MaxValue);

                // The UI does not range-check this value before sending it, and nothing here
                // checks it either.
                case SetCurrentLoopValueRequestMessage setCurrentLoopValueRequestMessage:

                    return _communicationController.SetCurrentLoopValue(
                        setCurrentLoopValueRequestMessage.CurrentLoopValue);

                // The request is named for alarm settings, but the controller call it maps to is
                // ReadAlarmLevelSettings.
                case ReadAlarmSettingsRequestMessage _:

                    return _communicationController.ReadAlarmLevelSettings();

                // The high-alarm current limit of 21.5 to 23 mA is enforced only by the UI
                // validator, not here.
                case WriteAlarmLevelSettingsRequestMessage writeAlarmLevelSettingsRequestMessage:
                    
                    return _communicationController.WriteAlarmLevelSettings(
                        writeAlarmLevelSettingsRequestMessage.AlarmLevelSettings);

                case ReadCurrentLoopFilterRequestMessage _:

                    return _communicationController.ReadCurrentLoopFilter();

                // The UI validator rejects values above 160, but a byte up to 255 would still be
                // passed through here.
                case WriteCurrentLoopFilterRequestMessage writeCurrentLoopFilterRequestMessage:

                    return _communicationController.WriteCurrentLoopFilter(
                        writeCurrentLoopFilterRequestMessage.CurrentLoopFilterValue);

                case WriteAssemblyNumberRequestMessage writeAssemblyNumberRequestMessage:

                    return _communicationController.WriteAssemblyNumber(
                        writeAssemblyNumberRequestMessage.AssemblyNumber);

                // This write goes through the controller only. Unlike ChangeDeviceAddress, it does
                // not update the model's network data.
                case WritePollingAddressRequestMessage writePollingAddressRequestMessage:

                    return _communicationController.WritePollingAddress(
                        writePollingAddressRequestMessage.PollingAddress);

                // The password is forwarded as is. The UI keeps only the protection flag from the
                // response.
                case WritePasswordRequestMessage writePasswordRequestMessage:

                    return _communicationController.WritePassword(writePasswordRequestMessage.Password);

                case ReadWriteProtectionStatusRequestMessage _:

                    return _communicationController.ReadWriteProtectionStatus();

                // Reboot and factory reset carry no payload. The UI refreshes nothing after them.
                case RebootDeviceRequestMessage _:

                    return _communicationController.RebootDevice();

                case ResetDeviceToFactoryRequestMessage _:

                    return _communicationController.ResetDeviceToFactory();

                case ReadAdditionalDeviceStatusRequestMessage _:

                    return _communicationController.ReadAdditionalDeviceStatus();

                case ReadPeakDetectorRequestMessage _:

                    return _communicationController.ReadPeakDetector();

                // The controller's response carries the detector status, and the UI shows it in
                // place of the old values.
                case ResetPeakDetectorRequestMessage _:

                    return _communicationController.ResetPeakDetector();

                // MelvizaFunction sends only Zero or Span as the trim type, and both share this
                // one case.
                case ReadTrimSettingsRequestMessage readTrimSettingsRequestMessage:

                    return _communicationController.ReadTrimSettings(readTrimSettingsRequestMessage.TrimType);

                // The trim type and the activation flag go to one controller call. The UI uses the
                // returned ActivateStatus to update IsActive in the matching section.
                case WriteTrimSettingsRequestMessage writeTrimSettingsRequestMessage:

                    return _communicationController.WriteTrimSettings(writeTrimSettingsRequestMessage.TrimType,
                        writeTrimSettingsRequestMessage.ActivateStatus);

                case CheckIsConnectedRequestMessage _:
                    // This answer comes from the controller's cached state, not from a device
                    // command.
                    return new CheckIsConnectedResponseMessage(_communicationController.IsConnected);

                default:
                    // A request type added to GetKnownMessageTypes but given no case here reaches
                    // this throw, so a new request needs an entry in both places.
                    throw new FdtInvalidStateException();
            }
        }


        /// <summary>
        /// Every message type sent between DTM and UI, including update notifications, must be
        /// listed here, or it cannot be serialized across the boundary.
        /// </summary>
        public override List<Type> GetKnownMessageTypes()=>new List<Type>
        {
            typeof(UpdateLastMessage),

            typeof(UpdateDeviceStatusMessage),

            typeof(UpdateConnectionStatusMessage),

            typeof(ReadMelvizaDeviceInfoRequestMessage),

            typeof(ReadMelvizaDeviceInfoResponseMessage),

            typeof(ReadAdditionalDeviceInfoRequestMessage),

            typeof(ReadAdditionalDeviceInfoResponseMessage),

            typeof(WriteAdditionalDeviceInfoRequestMessage),

            typeof(WriteAdditionalDeviceInfoResponseMessage),

            typeof(ReadSensorInfoRequestMessage),

            typeof(ReadSensorInfoResponseMessage),

            typeof(ChangeDeviceAddressRequestMessage),

            typeof(ChangeDeviceAddressResponseMessage),

            typeof(GetPollingAddressRangeRequestMessage),

            typeof(GetPollingAddressRangeResponseMessage),

            typeof(ReadMeasureRequestMessage),

            typeof(ReadMeasureResponseMessage),

            typeof(SetPvSimulationValueRequestMessage),

            typeof(SetPvSimulationValueResponseMessage),

            typeof(ReadRawPvRequestMessage),

            typeof(ReadRawPvResponseMessage),

            typeof(AdjustMeasurementRequestMessage),

            typeof(AdjustMeasurementResponseMessage),

            typeof(ResetMeasurmentsAdjustmentRequestMessage),

            typeof(ResetMeasurmentsAdjustmentResponseMessage),

            typeof(SetPvLowerRangeRequestMessage),

            typeof(SetPvLowerRangeResponseMessage),

            typeof(SetPvUpperRangeRequestMessage),

            typeof(SetPvUpperRangeResponseMessage),

            typeof(ReadMeasureSettingsRequestMessage),

            typeof(ReadMeasureSettingsResponseMessage),

            typeof(WriteMeasureSettingsRequestMessage),

            typeof(WriteMeasureSettingsResponseMessage),

            typeof(WriteUnitCodeRequestMessage),

            typeof(WriteUnitCodeResponseMessage),

            typeof(WriteRangeForcelyRequestMessage),

            typeof(WriteRangeForcelyResponseMessage),

            typeof(SetCurrentLoopValueRequestMessage),

            typeof(SetCurrentLoopValueResponseMessage),

            typeof(ReadAlarmSettingsRequestMessage),

            typeof(ReadAlarmSettingsResponseMessage),

            typeof(WriteAlarmLevelSettingsRequestMessage),

            typeof(WriteAlarmLevelSettingsResponseMessage),

            typeof(ReadCurrentLoopFilterRequestMessage),

            typeof(ReadCurrentLoopFilterResponseMessage),

            typeof(WriteCurrentLoopFilterRequestMessage),

            typeof(WriteCurrentLoopFilterResponseMessage),

            typeof(WriteAssemblyNumberRequestMessage),

            typeof(WriteAssemblyNumberResponseMessage),

            typeof(WritePollingAddressRequestMessage),

            typeof(WritePollingAddressResponseMessage),

            typeof(WritePasswordRequestMessage),

            typeof(WritePasswordResponseMessage),

            typeof(ReadWriteProtectionStatusRequestMessage),

            typeof(ReadWriteProtectionStatusResponseMessage),

            typeof(RebootDeviceRequestMessage),

            typeof(RebootDeviceResponseMessage),

            typeof(ResetDeviceToFactoryRequestMessage),

            typeof(ResetDeviceToFactoryResponseMessage),

            typeof(ReadAdditionalDeviceStatusRequestMessage),

            typeof(ReadAdditionalDeviceStatusResponseMessage),

            typeof(ReadPeakDetectorRequestMessage),

            typeof(ReadPeakDetectorResponseMessage),

            typeof(ResetPeakDetectorRequestMessage),

            typeof(ResetPeakDetectorResponseMessage),

            typeof(ReadTrimSettingsRequestMessage),

            typeof(ReadTrimSettingsResponseMessage),

            typeof(WriteTrimSettingsRequestMessage),

            typeof(WriteTrimSettingsResponseMessage),

            typeof(CheckIsConnectedRequestMessage),

            typeof(CheckIsConnectedResponseMessage),

            typeof(IsDisconnectionInProgressMessage),
        };
    }
}
