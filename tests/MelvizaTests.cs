/*
 * Drives the Melviza DTM end to end through Session. By what these tests use of it, Session hosts
 * the DTM with a HartDevice behind a line whose Answer can be replaced, sends one request message
 * and casts the response. Each Fact opens its own session, so device state written in one test
 * never reaches another. The tests cover the catalog, connecting and refusing devices, and then
 * each read and write message. They assert both the response and the HartDevice fields that the
 * HART commands changed.
 */
using System;
using System.Linq;
using Fdt;
using Fdt.Communication;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Network.Hart;
using Frame;
using Melviza.Device.Dtm.Enums;
using Melviza.Device.Dtm.Messages;
using Melviza.Device.Dtm.ParametersViewModels;
using Melviza.Dtm.Configuration;
using Shared.Enums;
using Shared.Messages;
using Shared.ParametersViewModels;
using Xunit;

namespace Tests
{
    public class MelvizaTests
    {
        [Fact]
        public void CatalogGivesIdentityAndDeviceTypeById()
        {
            var configuration = new DtmConfiguration();

            Assert.Equal(Guid.Parse(DtmConfiguration.DtmId), configuration.DtmIdentity.Id);
            var deviceType = configuration.GetDeviceTypes(null).Single();
            // GetDeviceType returns the same object that GetDeviceTypes lists for that id. For an
            // unknown id it gives null rather than throwing.
            Assert.Same(deviceType, configuration.GetDeviceType(Guid.Parse(DtmConfiguration.MelvizaHart7)));
            Assert.Equal("ИД-F", deviceType.Identity.Name);
            Assert.Null(configuration.GetDeviceType(Guid.NewGuid()));
        }

        [Fact]
        public void InstancePublishesFunctionsStampsDatasetAndReleases()
        {
            var session = new Session(connect: false);

            // Only UiFunction items are compared, in this order; OfType drops any other kinds of
            // published function.
            Assert.Equal(new[] { "Открыть окно", "Сменить адрес" },
                session.Melviza.PublishedFunctions.FunctionItems.OfType<UiFunction>().Select(function => function.Label));
            Assert.Equal(Guid.Parse(DtmConfiguration.MelvizaHart7DatasetFormatId), session.Melviza.FormatId);
            session.Melviza.Release();
        }

        [Fact]
        public void ConnectChecksTheDeviceAndDisconnectReportsToTheScreen()
        {
            var session = new Session();

            // The default Session connects, and connecting runs the device type check, whose
            // result the HartDevice keeps.
            Assert.True(session.Controller.IsConnected);
            Assert.Equal(DeviceTypeCheckResult.VerificationCompletedSuccessfully, session.Device.LastDeviceTypeCheckResult);
            Assert.True(session.Send<CheckIsConnectedResponseMessage>(new CheckIsConnectedRequestMessage()).IsConnected);
            session.Send<ReadMeasureResponseMessage>(new ReadMeasureRequestMessage());
            // A plain measure read is enough to make the DTM push a device status update to its
            // screen.
            Assert.Contains(session.Melviza.Events, message => message is UpdateDeviceStatusMessage);

            session.Disconnect();

            Assert.False(session.Controller.IsConnected);
            // Each event list shows one rise on connect and one fall on disconnect, in that order.
            // The disconnection-in-progress flag goes true and then false around the disconnect.
            Assert.Equal(new[] { true, false }, session.Melviza.Events.OfType<UpdateConnectionStatusMessage>().Select(message => message.IsConnected));
            Assert.Equal(new[] { true, false }, session.Melviza.Events.OfType<IsDisconnectionInProgressMessage>().Select(message => message.IsDisconnectionInProgress));
            // Once disconnected, requests report failure in their response instead of throwing.
            Assert.False(session.Send<ReadMeasureResponseMessage>(new ReadMeasureRequestMessage()).IsSuccessful);
        }

        [Fact]
        public void DeviceOfAnotherTypeIsRefused()
        {
            // A device that reports another expanded device type is refused: there is no
            // connection, no connection status event, and the user gets a message.
            var session = new Session(new HartDevice(expandedDeviceType: 0xE35C));

            Assert.False(session.Controller.IsConnected);
            Assert.Equal(DeviceTypeCheckResult.WrongDeviceType, session.Device.LastDeviceTypeCheckResult);
            Assert.Contains("Устройство не поддерживается.", session.Messages);
            Assert.DoesNotContain(session.Melviza.Events, message => message is UpdateConnectionStatusMessage);
        }

        [Fact]
        public void RequestWithoutOneHartResponseFails()
        {
            var session = new Session();
            // Answer rewrites what the line returns. An empty list means a transaction with no
            // HART response at all, which the request must treat as a failure.
            session.Line.Answer = responses => new FdtList<TransactionResponse>();

            Assert.False(session.Send<ReadMeasureResponseMessage>(new ReadMeasureRequestMessage()).IsSuccessful);
        }

        [Fact]
        public void SilentDeviceIsReportedAndNotConnected()
        {
            // With the device at polling address 3, the connect attempt gets no reply to command
            // 0. The session stays disconnected and the no-answer message is shown.
            var session = new Session(new HartDevice(pollingAddress: 3));

            Assert.False(session.Controller.IsConnected);
            Assert.Contains("Команда HART 0. Ошибка. Нет ответа от устройства.", session.Messages);
        }

        [Fact]
        public void DeviceInfoComesFromCommands0And210()
        {
            // The asserted values are what a freshly made HartDevice reports, so a change to those
            // defaults must be mirrored here.
            var info = new Session().Send<ReadMelvizaDeviceInfoResponseMessage>(new ReadMelvizaDeviceInfoRequestMessage()).DeviceInfo;

            Assert.Equal(DeviceId.ID_F_H7, info.DeviceId);
            Assert.Equal(0x0A0B0C, info.Uid);
            Assert.Equal(7, info.HartVersion);
            Assert.Equal(12, info.SoftwareVersion);
            Assert.Equal(0x1A2B, info.SoftwareCrc);
            Assert.Equal(MelvizaBodyType.T, info.BodyType);
            Assert.True(info.IsThereTrims);
        }

        [Fact]
        public void AdditionalInfoIsWrittenPackedAndReadBack()
        {
            var session = new Session();
            // The write normalises lowercase and short input. The read-back gives the tag
            // uppercased and padded to 8 characters, the description to 16 and the note to 32.
            var info = new AdditionalDeviceInfo { Tag = "abcd", Description = "LINE 4", Note = "CHECKED", Date = new DateTime(2025, 3, 5) };

            var written = session.Send<WriteAdditionalDeviceInfoResponseMessage>(new WriteAdditionalDeviceInfoRequestMessage(info));

            Assert.True(written.IsSuccessful);
            // The tag is in HART packed ASCII: 6 bits per character, 4 characters in 3 bytes.
            // "ABCD" gives 000001 000010 000011 000100, which is 0x04 0x20 0xC4, and four spaces
            // (100000 each) give 0x82 0x08 0x20.
            Assert.Equal(new byte[] { 0x04, 0x20, 0xC4, 0x82, 0x08, 0x20 }, session.Device.Tag);
            // The date is kept as day, month and year less 1900, hence 5, 3 and 125.
            Assert.Equal(new byte[] { 5, 3, 125 }, session.Device.Date);
            var read = session.Send<ReadAdditionalDeviceInfoResponseMessage>(new ReadAdditionalDeviceInfoRequestMessage()).AdditionalDeviceInfo;
            Assert.Equal("ABCD    ", read.Tag);
            Assert.Equal("LINE 4".PadRight(16), read.Description);
            Assert.Equal("CHECKED".PadRight(32), read.Note);
            Assert.Equal(new DateTime(2025, 3, 5), read.Date);
            // The write response carries the device's values after the write, padded like the
            // read-back, not the strings that were sent.
            Assert.Equal(read.Note, written.NewAdditionalDeviceInfo.Note);
        }

        [Fact]
        public void SensorInfoComesFromCommand214()
        {
            var info = new Session().Send<ReadSensorInfoResponseMessage>(new ReadSensorInfoRequestMessage()).SensorInfo;

            Assert.Equal(PressureSensorType.ST_GAUGE, info.PressureSensorType);
            Assert.False(info.IsSensorHaveStaticPressure);
            // Command 214 gives the sensor limits as -100000 and 250000, while the measure read
            // reports -100 and 250 kPa, a factor of 1000.
            Assert.Equal(-100000, info.PressureSensorMinValue);
            Assert.Equal(250000, info.PressureSensorMaxValue);
            Assert.Equal(0x012345u, info.PressureSensorPointSerialCode);
        }

        [Fact]
        public void MeasureFollowsTheSimulatedPv()
        {
            var session = new Session();
            var measure = session.Send<ReadMeasureResponseMessage>(new ReadMeasureRequestMessage()).Measure;
            // With the default range of 0 to 100 kPa, a PV of 25 is 25 percent. The 4 to 20 loop
            // then gives 4 + 16 × 0.25 = 8.
            Assert.Equal(new[] { 25f, 25f, 8f, 250f, -100f }, new[] { measure.PVValue, measure.Percent, measure.SourceValue, measure.SensorMax, measure.SensorMin });
            Assert.Equal(UnitCode.kPA, measure.UnitCode);

            // Simulation replaces the PV seen by later reads. Switching it off, here with value 0,
            // brings back the measured 25.
            var simulation = session.Send<SetPvSimulationValueResponseMessage>(new SetPvSimulationValueRequestMessage(true, 50)).PvSimulation;
            Assert.True(simulation.SimulationActive);
            Assert.Equal(50f, simulation.PvValueInput.Value);
            Assert.Equal(50f, session.Send<ReadMeasureResponseMessage>(new ReadMeasureRequestMessage()).Measure.PVValue);

            session.Send<SetPvSimulationValueResponseMessage>(new SetPvSimulationValueRequestMessage(false, 0));
            Assert.Equal(25f, session.Send<ReadMeasureResponseMessage>(new ReadMeasureRequestMessage()).Measure.PVValue);
        }

        [Fact]
        public void AdjustmentUsesTheRawPvAndCanBeReset()
        {
            var session = new Session();
            Assert.Equal(25f, session.Send<ReadRawPvResponseMessage>(new ReadRawPvRequestMessage()).RawPvValue);

            // The scale adjustment is the wanted value over the raw one: 50 / 25 = 2.
            Assert.True(session.Send<AdjustMeasurementResponseMessage>(new AdjustMeasurementRequestMessage(MeasurementsAdjustmentType.AdjustScale, 25, 50)).IsSuccessful);
            Assert.Equal(2f, session.Device.ScaleAdjustment);
            // The zero adjustment sets the PV to the wanted 45.
            Assert.True(session.Send<AdjustMeasurementResponseMessage>(new AdjustMeasurementRequestMessage(MeasurementsAdjustmentType.AdjustZero, 25, 45)).IsSuccessful);
            Assert.Equal(45f, session.Device.PrimaryValue);

            Assert.True(session.Send<ResetMeasurmentsAdjustmentResponseMessage>(new ResetMeasurmentsAdjustmentRequestMessage()).IsSuccessful);
            // Reset drops the adjustments, and the PV returns to the raw 25.
            Assert.Equal(25f, session.Device.PrimaryValue);
        }

        [Fact]
        public void RangeIsTakenFromTheInputOrForced()
        {
            var session = new Session();

            // Each range end is taken from the input applied when its request is sent: 25 by
            // default for the lower end, then 80 for the upper end after AppliedInput changes.
            Assert.True(session.Send<SetPvLowerRangeResponseMessage>(new SetPvLowerRangeRequestMessage()).IsSuccessful);
            session.Device.AppliedInput = 80;
            Assert.True(session.Send<SetPvUpperRangeResponseMessage>(new SetPvUpperRangeRequestMessage()).IsSuccessful);
            Assert.Equal(new[] { 25f, 80f }, new[] { session.Device.LowerRangeValue, session.Device.UpperRangeValue });

            // The forced write stores values outside the sensor limits of -100 and 250 as given.
            Assert.True(session.Send<WriteRangeForcelyResponseMessage>(new WriteRangeForcelyRequestMessage(-300, 400)).IsSuccessful);
            Assert.Equal(new[] { -300f, 400f }, new[] { session.Device.LowerRangeValue, session.Device.UpperRangeValue });
        }

        [Fact]
        public void MeasureSettingsAreWrittenAndReadBack()
        {
            var session = new Session();
            var settings = session.Send<ReadMeasureSettingsResponseMessage>(new ReadMeasureSettingsRequestMessage()).MeasureSettings;
            // Defaults: range 0 to 100 and damping 1.
            Assert.Equal(new[] { 0f, 100f, 1f }, new[] { settings.PvLowerValueInput.Value, settings.PvUpperValueInput.Value, settings.PvDempferInput.Value });

            settings.PvLowerValueInput.Value = -50;
            settings.PvUpperValueInput.Value = 200;
            settings.PvDempferInput.Value = 2;
            settings.TransferFunction = TransferFunction.Sqrt;
            settings.SqrtCutoff = 10;
            // One request writes the range, damping, transfer function and cutoff. The read
            // afterwards shows the cutoff was stored too.
            var written = session.Send<WriteMeasureSettingsResponseMessage>(new WriteMeasureSettingsRequestMessage(settings)).NewMeasureSettings;

            Assert.Equal(new[] { -50f, 200f, 2f }, new[] { written.PvLowerValueInput.Value, written.PvUpperValueInput.Value, written.PvDempferInput.Value });
            Assert.Equal(TransferFunction.Sqrt, written.TransferFunction);
            Assert.Equal(10, session.Send<ReadMeasureSettingsResponseMessage>(new ReadMeasureSettingsRequestMessage()).MeasureSettings.SqrtCutoff);

            Assert.Equal(UnitCode.MPa, session.Send<WriteUnitCodeResponseMessage>(new WriteUnitCodeRequestMessage(UnitCode.MPa)).NewUnitCode);
            // The device holds the unit as its raw byte.
            Assert.Equal((byte)UnitCode.MPa, session.Device.UnitCode);

            // The range write and the re-read after it go unanswered.
            session.Line.Answer = responses =>
            {
                var response = (HartTransactionResponse)responses[0];
                // Only commands 35 and 1 get an error. The other commands of the same write pass
                // through unchanged, yet the whole request must report failure.
                if (response.CommandNumber == 35 || response.CommandNumber == 1)
                    response.ErrorInformation = new Fdt.Datatypes.Hart.CommunicationError { ErrorDescriptor = "Нет ответа от устройства." };
                return responses;
            };
            Assert.False(session.Send<WriteMeasureSettingsResponseMessage>(new WriteMeasureSettingsRequestMessage(settings)).IsSuccessful);
        }

        [Fact]
        public void LoopCurrentIsFixed()
        {
            var session = new Session();

            // A fixed loop current of 12 overrides the 8 that a PV of 25 would give, as the
            // measure read shows.
            Assert.True(session.Send<SetCurrentLoopValueResponseMessage>(new SetCurrentLoopValueRequestMessage(12)).IsSuccessful);

            Assert.Equal(12f, session.Send<ReadMeasureResponseMessage>(new ReadMeasureRequestMessage()).Measure.SourceValue);
        }

        [Fact]
        public void AlarmSettingsAreWrittenAndReadBack()
        {
            var session = new Session();
            var settings = session.Send<ReadAlarmSettingsResponseMessage>(new ReadAlarmSettingsRequestMessage()).AlarmLevelSettings;
            // Defaults are the high alarm level and a high alarm current of 21.5. The write
            // response returns the settings now stored.
            Assert.Equal(AlarmLevel.High, settings.AlarmLevel);
            Assert.Equal(21.5f, settings.HighAlarmCurrentInput.Value);

            settings.AlarmLevel = AlarmLevel.Low;
            settings.HighAlarmCurrentInput.Value = 22.5f;
            var written = session.Send<WriteAlarmLevelSettingsResponseMessage>(new WriteAlarmLevelSettingsRequestMessage(settings)).NewAlarmLevelSettings;

            Assert.Equal(AlarmLevel.Low, written.AlarmLevel);
            Assert.Equal(22.5f, session.Send<ReadAlarmSettingsResponseMessage>(new ReadAlarmSettingsRequestMessage()).AlarmLevelSettings.HighAlarmCurrentInput.Value);
        }

        [Fact]
        public void LoopFilterIsWrittenAndReadBack()
        {
            var session = new Session();
            // The filter starts at 1. The write response echoes the value the device now holds.
            Assert.Equal(1, session.Send<ReadCurrentLoopFilterResponseMessage>(new ReadCurrentLoopFilterRequestMessage()).CurrentLoopFilterValue);

            Assert.Equal(100, session.Send<WriteCurrentLoopFilterResponseMessage>(new WriteCurrentLoopFilterRequestMessage(100)).NewCurrentLoopFilterValue);
            Assert.Equal(100, session.Send<ReadCurrentLoopFilterResponseMessage>(new ReadCurrentLoopFilterRequestMessage()).CurrentLoopFilterValue);
        }

        [Fact]
        public void AssemblyNumberIsWritten()
        {
            var session = new Session();

            // The response echoes the stored number, and the device field holds the same value.
            Assert.Equal(0x123456u, session.Send<WriteAssemblyNumberResponseMessage>(new WriteAssemblyNumberRequestMessage(0x123456)).NewAssemblyNumber);
            Assert.Equal(0x123456u, session.Device.AssemblyNumber);
        }

        [Fact]
        public void PasswordProtectsAgainstWritesUntilGivenAgain()
        {
            var session = new Session();

            // Writing a password toggles protection: the first write of 123 turns it on, and the
            // same write again turns it off.
            Assert.True(session.Send<WritePasswordResponseMessage>(new WritePasswordRequestMessage(123)).IsWriteProtectionEnabled);
            Assert.True(session.Send<ReadWriteProtectionStatusResponseMessage>(new ReadWriteProtectionStatusRequestMessage()).IsWriteProtectionEnabled);
            Assert.True(session.Send<ReadAdditionalDeviceStatusResponseMessage>(new ReadAdditionalDeviceStatusRequestMessage()).AdditionalDeviceStatus.WriteProtectionEnabled);

            // While protection is on, the device refuses a unit write with the HART 44 error, and
            // the unit stays kPa.
            Assert.False(session.Send<WriteUnitCodeResponseMessage>(new WriteUnitCodeRequestMessage(UnitCode.MPa)).IsSuccessful);
            Assert.Contains("Команда HART 44. Ошибка. Устройство защищено от записи.", session.Messages);
            Assert.Equal((byte)UnitCode.kPA, session.Device.UnitCode);

            Assert.False(session.Send<WritePasswordResponseMessage>(new WritePasswordRequestMessage(123)).IsWriteProtectionEnabled);
            Assert.False(session.Send<ReadWriteProtectionStatusResponseMessage>(new ReadWriteProtectionStatusRequestMessage()).IsWriteProtectionEnabled);
        }

        [Fact]
        public void RebootAndFactoryReset()
        {
            var session = new Session();
            session.Send<SetCurrentLoopValueResponseMessage>(new SetCurrentLoopValueRequestMessage(12));

            Assert.True(session.Send<RebootDeviceResponseMessage>(new RebootDeviceRequestMessage()).IsSuccessful);
            // Reboot clears the fixed loop current of 12 set above.
            Assert.Equal(0f, session.Device.FixedLoopCurrent);

            session.Send<WriteCurrentLoopFilterResponseMessage>(new WriteCurrentLoopFilterRequestMessage(100));
            Assert.True(session.Send<ResetDeviceToFactoryResponseMessage>(new ResetDeviceToFactoryRequestMessage()).IsSuccessful);
            // Factory reset brings the loop filter back from 100 to its default of 1.
            Assert.Equal(1, session.Device.LoopFilter);
        }

        [Fact]
        public void AdditionalDeviceStatusIsRead()
        {
            var response = new Session().Send<ReadAdditionalDeviceStatusResponseMessage>(new ReadAdditionalDeviceStatusRequestMessage());

            Assert.True(response.IsSuccessful);
            // A fresh device reports write protection off.
            Assert.False(response.AdditionalDeviceStatus.WriteProtectionEnabled);
        }

        [Fact]
        public void PeakDetectorIsReadAndReset()
        {
            var session = new Session();
            // The device's default factory maximum is 160.
            Assert.Equal(160f, session.Send<ReadPeakDetectorResponseMessage>(new ReadPeakDetectorRequestMessage()).PeakDetectorStatus.PvFactoryMax);

            session.Device.AppliedInput = 40;
            var status = session.Send<ResetPeakDetectorResponseMessage>(new ResetPeakDetectorRequestMessage()).PeakDetectorStatus;

            // Resetting the peak detector sets both the user minimum and maximum to the input
            // applied at that moment, 40.
            Assert.Equal(new[] { 40f, 40f }, new[] { status.PvUserMin, status.PvUserMax });
        }

        [Fact]
        public void TrimsAreReadAndSwitched()
        {
            var session = new Session();
            var span = session.Send<ReadTrimSettingsResponseMessage>(new ReadTrimSettingsRequestMessage(TrimType.Span)).TrimSettings;
            // Span trim defaults: initial and current percent 100 and no shift.
            Assert.Equal(new[] { 100f, 100f, 0f }, new[] { span.InitialPercent, span.Percent, span.Shift });

            // Activating the zero trim leaves the span trim inactive.
            Assert.True(session.Send<WriteTrimSettingsResponseMessage>(new WriteTrimSettingsRequestMessage(TrimType.Zero, true)).ActivateStatus);
            Assert.True(session.Device.ZeroTrimActive);
            Assert.False(session.Device.SpanTrimActive);
        }

        [Fact]
        public void NewPollingAddressReachesLaterCommands()
        {
            var session = new Session();
            Assert.Equal(HartNetworkData.PollingAddressRangeSelection.FullAddressRange,
                session.Send<GetPollingAddressRangeResponseMessage>(new GetPollingAddressRangeRequestMessage()).AddressRange);

            // WritePollingAddress changes the device's address and ChangeDeviceAddress changes the
            // DTM's. After reconnecting, the device and the DTM's network data both show 5.
            Assert.Equal(5, session.Send<WritePollingAddressResponseMessage>(new WritePollingAddressRequestMessage(5)).NewPollingAddress);
            session.Send<ChangeDeviceAddressResponseMessage>(new ChangeDeviceAddressRequestMessage(5));
            session.Disconnect();
            session.Connect();

            Assert.Equal(5, session.Device.PollingAddress);
            Assert.True(session.Controller.IsConnected);
            var address = (Fdt.Dtm.Network.DeviceAddress<HartDeviceAddress>)session.Melviza.DeviceModel.NetworkData.GetAddressInfo(Fdt.Hart.HartBasicInfo.ProtocolId).DeviceAddresses[0];
            Assert.Equal(5, address.ProtocolSpecificDeviceAddress.ShortAddress);
        }
    }
}
