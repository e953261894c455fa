/*
 * Reads and writes the settings of one HART field device. Each public method picks a command
 * number and packs a payload, reversing the bytes of any float. It sends the request through
 * SendRequestAndProcessResponse with a callback that parses the reply's CommunicationData, and
 * wraps the result in a response message that carries data only on success. Methods that send
 * several requests join the results with &=, so every request is still sent after an earlier one
 * fails. CheckDeviceType builds the long address kept in _deviceAddressInternal, which the other
 * methods send to; it turns function 2 of the device model off, and OnDisconnected turns it back
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.Network.Hart;
using Melviza.Device.Dtm.Enums;
using Melviza.Device.Dtm.Messages;
using Melviza.Device.Dtm.ParametersViewModels;
using Melviza.Dtm.Device;
using Shared;
using Shared.Enums;
using Shared.Infrastructure;
using Shared.Messages;
using TransferFunction = Shared.Enums.TransferFunction;

namespace Melviza.Device.Dtm
{
    /// <summary>
    /// Device controller for one device type. It adds typed read and write operations on top of the
    /// base controller, which supplies the shared preamble count, master flag, address and send
    /// helpers.
    /// </summary>
    public class CommunicationController : DeviceCommunicationControllerBase
    {
        /// <summary>
        /// Sends command 0 and then command 210, filling one MelvizaDeviceInfo from both replies.
        /// DeviceInfo is attached only when both requests succeed; otherwise the message carries
        /// just the failed flag.
        /// </summary>
        public ReadMelvizaDeviceInfoResponseMessage ReadDeviceInfo()
        {
            var deviceInfo = new MelvizaDeviceInfo();

            byte command = 0;

            var melvizaDeviceInfoRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command)
            };
            // The callback fills deviceInfo, the object captured above.
            bool isSuccessful =
                SendRequestAndProcessResponse(melvizaDeviceInfoRequest, response =>
                {
                    // Builds a 24-bit unique id from bytes 9..11, high byte first. For example,
                    // bytes 0x12, 0x34, 0x56 give 0x123456 = 1193046.
                    deviceInfo.Uid = (response.CommunicationData[9] << 16) +
                                     (response.CommunicationData[10] << 8) +
                                     response.CommunicationData[11];

                    deviceInfo.SoftwareVersion = response.CommunicationData[6];
                    deviceInfo.HardwareVersion = response.CommunicationData[7];
                    deviceInfo.HartVersion = response.CommunicationData[4];
                    deviceInfo.DeviceRevision = response.CommunicationData[5];
                    // The id layout depends on byte 4. A value of 5 uses byte 2 alone. Any other
                    // value joins bytes 1 and 2 into 16 bits; for example 0xE1 and 0x0A give
                    // 0xE10A. Unlike CheckDeviceType, no value is rejected here.
                    if (deviceInfo.HartVersion == 5)
                    {
                        deviceInfo.DeviceId = (DeviceId) response.CommunicationData[2];
                    }
                    else
                    {
                        ushort value = response.CommunicationData[1];
                        value <<= 8;
                        value += response.CommunicationData[2];
                        deviceInfo.DeviceId = (DeviceId) value;
                    }
                });

            command = 210;

            var melvizaDeviceInfoPlusRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command)
            };
            // &= evaluates its right side, so command 210 is sent even when command 0 failed.
            isSuccessful &=
                SendRequestAndProcessResponse(melvizaDeviceInfoPlusRequest, response =>
                {
                    deviceInfo.SoftwareCrc = GetUshort(response.CommunicationData, 0);
                    deviceInfo.MetrologicSoftwareCrc = GetUshort(response.CommunicationData, 2);
                    // Fixed text set here; it is not read from the reply.
                    deviceInfo.MetrologicSoftwareVersion = "1.0";
                    deviceInfo.BodyType = (MelvizaBodyType) response.CommunicationData[5];
                    // Only a byte value of exactly 1 counts as true; 0 and any other value give
                    // false.
                    deviceInfo.IsThereTrims = response.CommunicationData[6] == 1;
                });
            if (isSuccessful)
            {
                return new ReadMelvizaDeviceInfoResponseMessage(isSuccessful)
                {
                    DeviceInfo = deviceInfo
                };
            }

            return new ReadMelvizaDeviceInfoResponseMessage(isSuccessful);
        }

        /// <summary>
        /// Sends command 214 with no data bytes and decodes a fixed layout from the reply:
        /// single-byte enum codes in bytes 0..6, then six 4-byte numbers starting at offsets 7, 11,
        /// 15, 19, 23 and 27, so the reply is read up to byte 30.
        /// </summary>
        public ReadSensorInfoResponseMessage ReadSensorInfo()
        {
            SensorInfo sensorInfo = new SensorInfo();
            byte command = 214;

            var sensorInfoRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command,
                        null)
            };

            bool isSuccessful = SendRequestAndProcessResponse(sensorInfoRequest, response =>
            {
                sensorInfo.MaterialType = (MaterialType) response.CommunicationData[0];
                sensorInfo.MaterialFilling = (MaterialFilling) response.CommunicationData[1];
                // Byte 2 packs three fields: the low six bits hold the membrane type, bit 6 is the
                // gold flag and bit 7 is the PTFE flag. For example, 0xC5 gives type 5 with both
                // flags set.
                sensorInfo.MaterialMembraneType = (MaterialMembraneType) (response.CommunicationData[2] & 0b00111111);
                sensorInfo.IsMembraneHaveGold = (response.CommunicationData[2] & 0b01000000) == 0b01000000;
                sensorInfo.IsMembraneHavePTFE = (response.CommunicationData[2] & 0b10000000) == 0b10000000;
                sensorInfo.MaterialSealingType = (MaterialSealingType) response.CommunicationData[3];
                sensorInfo.ConnectionType = (ConnectionType) response.CommunicationData[4];
                sensorInfo.ThreadType = (ThreadType) response.CommunicationData[5];
                sensorInfo.PressureSensorType = (PressureSensorType)response.CommunicationData[6];
                // Derived rather than read: static pressure is flagged only for the differential
                // sensor type.
                sensorInfo.IsSensorHaveStaticPressure =
                    sensorInfo.PressureSensorType == PressureSensorType.ST_DIFFERENTIAL;
                sensorInfo.PressureSensorPointSerialCode = GetUint(response.CommunicationData, 7);
                sensorInfo.PressureSensorMinValue = GetInt(response.CommunicationData, 11);
                sensorInfo.PressureSensorMaxValue = GetInt(response.CommunicationData, 15);
                sensorInfo.PressureSensorOverpressure = GetUint(response.CommunicationData, 19);
                sensorInfo.PressureSensorSpan = GetUint(response.CommunicationData, 23);
                sensorInfo.PressureSensorStaticPressure = GetUint(response.CommunicationData, 27);
            });

            if (isSuccessful)
            {
                return new ReadSensorInfoResponseMessage(isSuccessful)
                {
                    SensorInfo = sensorInfo
                };
            }

            return new ReadSensorInfoResponseMessage(isSuccessful);
        }

        /// <summary>
        /// Sends command 204 with the single data byte 1. The float value is read starting at reply
        /// byte 1, so reply byte 0 is skipped. On failure the message carries no value.
        /// </summary>
        public ReadRawPvResponseMessage ReadRawPv()
        {
            float rawPvValue = default(float);
            byte command = 204;

            var readRawRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command,
                    new byte[] {1})
            };

            bool isSuccessful = SendRequestAndProcessResponse(readRawRequest, response =>
            {
                rawPvValue = GetFloat(response.CommunicationData, 1);
            });

            if (isSuccessful)
            {
                return new ReadRawPvResponseMessage(isSuccessful)
                {
                    RawPvValue = rawPvValue
                };
            }

            return new ReadRawPvResponseMessage(isSuccessful);
        }

        /// <summary>
        /// AdjustZero selects command 202; every other adjustment type selects 203. The 9-byte
        /// payload is a leading 1, then raw and then etalon. Each float is BitConverter output
        /// reversed, which is big-endian on little-endian hosts. The reply is not parsed; only the
        /// success flag is returned.
        /// </summary>
        public AdjustMeasurementResponseMessage AdjustMeasurement(MeasurementsAdjustmentType adjustmentType, float raw,
            float etalon)
        {
            byte command;
            if (adjustmentType == MeasurementsAdjustmentType.AdjustZero)
            {
                command = 202;
            }
            else
            {
                command = 203;
            }

            var data = new List<byte>()
            {
                1
            };
            data.AddRange(BitConverter.GetBytes(raw).Reverse());
            data.AddRange(BitConverter.GetBytes(etalon).Reverse());

            var adjustmentRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command,
                    data.ToArray())
            };

            bool isSuccessful = SendRequestAndProcessResponse(adjustmentRequest);

            return new AdjustMeasurementResponseMessage(isSuccessful);
        }

        /// <summary>
        /// Sends command 205 with the single data byte 1, the same leading byte used by the raw
        /// read and the adjustment commands. Only the success flag is reported.
        /// </summary>
        public ResetMeasurmentsAdjustmentResponseMessage ResetMeasurmentsAdjustment()
        {
            byte command = 205;
            var resetRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command,
                    new byte[] {1})
            };

            bool isSuccessful = SendRequestAndProcessResponse(resetRequest);

            return new ResetMeasurmentsAdjustmentResponseMessage(isSuccessful);
        }

        /// <summary>
        /// Command 37 is sent with no data bytes, so the new lower range point is not given by this
        /// method. Only the success flag is returned.
        /// </summary>
        public SetPvLowerRangeResponseMessage SetPvLowerRange()
        {
            byte command = 37;

            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command)
            };

            bool isSuccessful = SendRequestAndProcessResponse(request);

            return new SetPvLowerRangeResponseMessage(isSuccessful);
        }

        /// <summary>
        /// Counterpart of SetPvLowerRange using command 36. It also sends no data and returns only
        /// the success flag.
        /// </summary>
        public SetPvUpperRangeResponseMessage SetPvUpperRange()
        {
            byte command = 36;

            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command)
            };

            bool isSuccessful = SendRequestAndProcessResponse(request);

            return new SetPvUpperRangeResponseMessage(isSuccessful);
        }

        /// <summary>
        /// Makes three reads into one MelvizaMeasureSettings: the unit from command 1, the range
        /// from command 15, and the root settings from command 201. The settings are attached only
        /// if all three succeed. Command 15 is also read by ReadAlarmLevelSettings, which takes
        /// byte 0 of the same reply.
        /// </summary>
        public ReadMeasureSettingsResponseMessage ReadMeasureSettings()
        {
            var measureSettings = new MelvizaMeasureSettings();

            byte command = 1;

            var measureSettingsRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command)
            };
            bool isSuccessful = SendRequestAndProcessResponse(
                measureSettingsRequest,
                response =>
                {
                    measureSettings.SensorUnitCode = (UnitCode) response.CommunicationData[0];
                    // The recalculation unit starts out equal to the sensor unit reported by the
                    // device.
                    measureSettings.RecalculationUnitCode = measureSettings.SensorUnitCode;
                });

            command = 15;

            var transferFunctionRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command)
            };
            isSuccessful &= SendRequestAndProcessResponse(
                transferFunctionRequest,
                response =>
                {
                    // Command 15 layout used here: byte 1 is the transfer function, and floats
                    // start at byte 3 (upper value), byte 7 (lower value) and byte 11 (damping).
                    measureSettings.TransferFunction = (TransferFunction) response.CommunicationData[1];
                    measureSettings.PvUpperValueInput.Value = GetFloat(response.CommunicationData, 3);
                    measureSettings.PvLowerValueInput.Value = GetFloat(response.CommunicationData, 7);
                    measureSettings.PvDempferInput.Value = GetFloat(response.CommunicationData, 11);
                });

            command = 201;

            var sqrtFunctionRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command)
            };
            // Sent even if the earlier reads failed; its three reply bytes are copied as they are.
            isSuccessful &= SendRequestAndProcessResponse(
                sqrtFunctionRequest,
                response =>
                {
                    measureSettings.SqrtLinear = response.CommunicationData[0];
                    measureSettings.SqrtCutoff = response.CommunicationData[1];
                    measureSettings.SqrtHysteresis = response.CommunicationData[2];
                });

            if (!isSuccessful)
            {
                return new ReadMeasureSettingsResponseMessage(false);
            }

            return new ReadMeasureSettingsResponseMessage(true)
            {
                MeasureSettings = measureSettings
            };
        }

        /// <summary>
        /// Writes the settings with four commands in this order: 35 for unit and range, 34 for
        /// damping, 47 for transfer function and 221 for root settings. It builds
        /// newMeasureSettings from what each reply reports, so the caller gets the device's values,
        /// not the requested ones. The payload list is cleared and reused for each command.
        /// </summary>
        public WriteMeasureSettingsResponseMessage WriteMeasureSettings(MelvizaMeasureSettings measureSettings)
        {
            var newMeasureSettings = new MelvizaMeasureSettings();
            byte command = 35;
            // Payload for command 35 is 9 bytes: the unit code, then the upper and then the lower
            // value, each as a reversed 4-byte float.
            var data = new List<byte>()
            {
                (byte) measureSettings.SensorUnitCode
            };
            data.AddRange(BitConverter.GetBytes(measureSettings.PvUpperValueInput.Value)
                .Reverse());
            data.AddRange(BitConverter.GetBytes(measureSettings.PvLowerValueInput.Value)
                .Reverse());

            var measureRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            bool isSuccessful = SendRequestAndProcessResponse(
                measureRequest,
                response =>
                {
                    // The reply repeats the layout of the request: unit in byte 0, upper value
                    // from byte 1, lower value from byte 5.
                    newMeasureSettings.SensorUnitCode = (UnitCode) response.CommunicationData[0];
                    newMeasureSettings.RecalculationUnitCode = newMeasureSettings.SensorUnitCode;
                    newMeasureSettings.PvUpperValueInput.Value =
                        GetFloat(response.CommunicationData, 1);
                    newMeasureSettings.PvLowerValueInput.Value =
                        GetFloat(response.CommunicationData, 5);
                });
            // A failed range write does not fail the whole operation. The success flag is reset,
            // and the unit and range reported to the caller are taken from a fresh read of the
            // device; when that read fails too, the write fails.
            if (!isSuccessful)
            {
                isSuccessful = true;
                // ReadMeasureSettings sends three more requests, and only its unit and range are
                // copied into the result.
                var readResponseMessage = ReadMeasureSettings();
                if (!readResponseMessage.IsSuccessful)
                {
                    return new WriteMeasureSettingsResponseMessage(false);
                }
                newMeasureSettings.SensorUnitCode = readResponseMessage.MeasureSettings.SensorUnitCode;
                newMeasureSettings.RecalculationUnitCode = newMeasureSettings.SensorUnitCode;
                newMeasureSettings.PvUpperValueInput.Value = readResponseMessage.MeasureSettings.PvUpperValueInput.Value;
                newMeasureSettings.PvLowerValueInput.Value = readResponseMessage.MeasureSettings.PvLowerValueInput.Value;
            }
            command = 34;
            // Clearing is needed because data still holds the 9-byte range payload.
            data.Clear();
            data.AddRange(BitConverter.GetBytes(measureSettings.PvDempferInput.Value)
                .Reverse());
            var dempferRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            // Damping is written as a reversed 4-byte float, and the value echoed in reply bytes
            // 0..3 becomes the new damping.
            isSuccessful &= SendRequestAndProcessResponse(
                dempferRequest,
                response =>
                {
                    newMeasureSettings.PvDempferInput.Value =
                        GetFloat(response.CommunicationData, 0);
                });
            
            command = 47;
            data.Clear();
            // The transfer function travels as its one-byte enum value.
            data.Add((byte)measureSettings.TransferFunction);
            var transferFunctionRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            isSuccessful &= SendRequestAndProcessResponse(
                transferFunctionRequest,
                response =>
                {
                    newMeasureSettings.TransferFunction =
                        (TransferFunction)response.CommunicationData[0];
                });

            command = 221;
            data.Clear();
            // Three raw bytes, in the same order in which ReadMeasureSettings reads them from
            // command 201.
            data.Add(measureSettings.SqrtLinear);
            data.Add(measureSettings.SqrtCutoff);
            data.Add(measureSettings.SqrtHysteresis);
            var sqrtFunctionRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            isSuccessful &= SendRequestAndProcessResponse(
                sqrtFunctionRequest,
                response =>
                {
                    newMeasureSettings.SqrtLinear = response.CommunicationData[0];
                    newMeasureSettings.SqrtCutoff = response.CommunicationData[1];
                    newMeasureSettings.SqrtHysteresis = response.CommunicationData[2];
                });

            // A failure of command 34, 47 or 221 makes the whole write fail, and no settings are
            // returned.
            if (!isSuccessful)
            {
                return new WriteMeasureSettingsResponseMessage(false);
            }

            return new WriteMeasureSettingsResponseMessage(true)
            {
                NewMeasureSettings = newMeasureSettings
            };
        }

        /// <summary>
        /// Sends the unit code as one byte with command 44. It returns the unit that the reply
        /// reports in byte 0, which the caller can compare with the requested one.
        /// </summary>
        public WriteUnitCodeResponseMessage WriteUnitCode(UnitCode unitCode)
        {
            UnitCode newUnitCode = default(UnitCode);
            byte command = 44;
            var data = new List<byte>()
            {
                (byte) unitCode
            };

            var unitCodeRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            bool isSuccessful = SendRequestAndProcessResponse(unitCodeRequest,
                response => { newUnitCode = (UnitCode) response.CommunicationData[0]; });

            if (!isSuccessful)
            {
                return new WriteUnitCodeResponseMessage(false);
            }

            return new WriteUnitCodeResponseMessage(true)
            {
                NewUnitCode = newUnitCode
            };
        }

        /// <summary>
        /// Sends command 224 with 8 bytes: min and then max, each a reversed 4-byte float. The
        /// reply is not parsed.
        /// </summary>
        public WriteRangeForcelyResponseMessage WriteRangeForcely(float minValue, float maxValue)
        {
            byte command = 224;
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(minValue)
                .Reverse());
            data.AddRange(BitConverter.GetBytes(maxValue)
                .Reverse());

            var forceRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            bool isSuccessful = SendRequestAndProcessResponse(forceRequest);

            return new WriteRangeForcelyResponseMessage(isSuccessful);
        }

        /// <summary>
        /// Reads the alarm level from byte 0 of the command 15 reply and the high alarm current
        /// from the float at the start of the command 207 reply. Both must succeed for the settings
        /// to be attached.
        /// </summary>
        public ReadAlarmSettingsResponseMessage ReadAlarmLevelSettings()
        {
            var alarmSettings = new MelvizaAlarmLevelSettings();

            byte command = 15;

            var alarmLevelRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command)
            };
            bool isSuccessful = SendRequestAndProcessResponse(
                alarmLevelRequest,
                response => { alarmSettings.AlarmLevel = (AlarmLevel) response.CommunicationData[0]; });

            command = 207;

            var alarmThresholdsRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command)
            };
            isSuccessful &= SendRequestAndProcessResponse(
                alarmThresholdsRequest,
                response => { alarmSettings.HighAlarmCurrentInput.Value = GetFloat(response.CommunicationData, 0); });

            if (!isSuccessful)
            {
                return new ReadAlarmSettingsResponseMessage(false);
            }

            return new ReadAlarmSettingsResponseMessage(true)
            {
                AlarmLevelSettings = alarmSettings
            };
        }

        /// <summary>
        /// Writes the high alarm current with command 208 first and the alarm level with command
        /// 100 second. The level is sent even when the first write failed. The result is built from
        /// the values the replies report.
        /// </summary>
        public WriteAlarmLevelSettingsResponseMessage WriteAlarmLevelSettings(
            MelvizaAlarmLevelSettings alarmLevelSettings)
        {
            var newAlarmLevelSettings = new MelvizaAlarmLevelSettings();

            byte command = 208;
            // The reversed float bytes become a list so that the same buffer can be cleared and
            // reused for the level byte.
            var data = BitConverter.GetBytes(alarmLevelSettings.HighAlarmCurrentInput.Value)
                .Reverse()
                .ToList();

            var alarmThresholdsRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            bool isSuccessful = SendRequestAndProcessResponse(
                alarmThresholdsRequest,
                response =>
                {
                    newAlarmLevelSettings.HighAlarmCurrentInput.Value = GetFloat(response.CommunicationData, 0);
                });

            command = 100;
            data.Clear();
            data.Add((byte) alarmLevelSettings.AlarmLevel);
            var alarmLevelRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data.ToArray())
            };
            isSuccessful &= SendRequestAndProcessResponse(
                alarmLevelRequest,
                response => { newAlarmLevelSettings.AlarmLevel = (AlarmLevel) response.CommunicationData[0]; });

            if (!isSuccessful)
            {
                return new WriteAlarmLevelSettingsResponseMessage(false);
            }

            return new WriteAlarmLevelSettingsResponseMessage(true)
            {
                NewAlarmLevelSettings = newAlarmLevelSettings
            };
        }

        /// <summary>
        /// Command 225 reply byte 0 is the filter value. It is returned only on success.
        /// </summary>
        public ReadCurrentLoopFilterResponseMessage ReadCurrentLoopFilter()
        {
            byte currentLoopFilterValue = 0;

            byte command = 225;

            var currentLoopFilterRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command)
            };

            bool isSuccessful = SendRequestAndProcessResponse(currentLoopFilterRequest,
                response => { currentLoopFilterValue = response.CommunicationData[0]; });

            if (!isSuccessful)
            {
                return new ReadCurrentLoopFilterResponseMessage(false);
            }

            return new ReadCurrentLoopFilterResponseMessage(true)
            {
                CurrentLoopFilterValue = currentLoopFilterValue
            };
        }

        /// <summary>
        /// Sends the requested filter value as the only data byte with command 226. It reports the
        /// value from reply byte 0.
        /// </summary>
        public WriteCurrentLoopFilterResponseMessage WriteCurrentLoopFilter(byte currentLoopFilterValue)
        {
            byte newCurrentLoopFilterValue = 0;

            byte command = 226;

            var writeCurrentLoopFilterRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command, new[] {currentLoopFilterValue})
            };

            bool isSuccessful = SendRequestAndProcessResponse(writeCurrentLoopFilterRequest,
                response => { newCurrentLoopFilterValue = response.CommunicationData[0]; });

            if (!isSuccessful)
            {
                return new WriteCurrentLoopFilterResponseMessage(false);
            }

            return new WriteCurrentLoopFilterResponseMessage(true)
            {
                NewCurrentLoopFilterValue = newCurrentLoopFilterValue
            };
        }

        /// <summary>
        /// Packs the number as three bytes, high byte first. Only the low 24 bits are sent:
        /// 0x0A0B0C0D sends 0B 0C 0D. The echoed three reply bytes are joined the same way into
        /// NewAssemblyNumber.
        /// </summary>
        public WriteAssemblyNumberResponseMessage WriteAssemblyNumber(uint assemblyNumber)
        {
            uint newAssemblyNumber = 0;

            byte command = 19;

            byte[] data = new[]
            {
                (byte) (assemblyNumber >> 16), (byte) (assemblyNumber >> 8), (byte) (assemblyNumber & 0xFF),
            };

            var writeAssemblyNumberRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal,
                    command, data)
            };

            bool isSuccessful = SendRequestAndProcessResponse(writeAssemblyNumberRequest,
                response =>
                {
                    newAssemblyNumber = ((uint) response.CommunicationData[0] << 16) +
                                        ((uint) response.CommunicationData[1] << 8) + response.CommunicationData[2];
                });

            if (!isSuccessful)
            {
                return new WriteAssemblyNumberResponseMessage(false);
            }

            return new WriteAssemblyNumberResponseMessage(true)
            {
                NewAssemblyNumber = newAssemblyNumber
            };
        }

        public WritePollingAddressResponseMessage WritePollingAddress(byte pollingAddress)
        {
            byte newPollingAddress = 0;

            byte command = 6;

            // The second byte is 1 only when the address is 0; for any other address it is 0.
            byte[] data = new[]
            {
                pollingAddress, (byte) (pollingAddress == 0 ? 1 : 0)
            };
            var writePollingAddressRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command, data)
            };

            // The reported address comes from reply byte 0, not from the argument.
            bool isSuccessful = SendRequestAndProcessResponse(writePollingAddressRequest,
                response => { newPollingAddress = response.CommunicationData[0]; });

            if (!isSuccessful)
            {
                return new WritePollingAddressResponseMessage(false);
            }

            return new WritePollingAddressResponseMessage(true)
            {
                NewPollingAddress = newPollingAddress
            };
        }

        /// <summary>
        /// Command 227 reply holds eight floats at 4-byte steps, from offset 0 to 28, 32 bytes in
        /// total. The PV values come first (factory min and max, then user min and max), followed
        /// by the SV values in the same order.
        /// </summary>
        public ReadPeakDetectorResponseMessage ReadPeakDetector()
        {
            var status = new PeakDetectorStatus();

            byte command = 227;

            var peakDetectorRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal,
                    command)
            };

            bool isSuccessful = SendRequestAndProcessResponse(peakDetectorRequest,
                response =>
                {
                    status.PvFactoryMin = GetFloat(response.CommunicationData, 0);
                    status.PvFactoryMax = GetFloat(response.CommunicationData, 4);
                    status.PvUserMin = GetFloat(response.CommunicationData, 8);
                    status.PvUserMax = GetFloat(response.CommunicationData, 12);
                    status.SvFactoryMin = GetFloat(response.CommunicationData, 16);
                    status.SvFactoryMax = GetFloat(response.CommunicationData, 20);
                    status.SvUserMin = GetFloat(response.CommunicationData, 24);
                    status.SvUserMax = GetFloat(response.CommunicationData, 28);
                });

            if (!isSuccessful)
            {
                return new ReadPeakDetectorResponseMessage(false);
            }

            return new ReadPeakDetectorResponseMessage(true)
            {
                PeakDetectorStatus = status
            };
        }

        /// <summary>
        /// Sends command 228 and then reads the detector back with ReadPeakDetector. The read-back
        /// runs even when the reset failed, and both must succeed for the status to be returned.
        /// </summary>
        public ResetPeakDetectorResponseMessage ResetPeakDetector()
        {
            byte command = 228;

            var resetPeakDetectorRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster,
                    _deviceAddressInternal, command)
            };
            bool isSuccessful = SendRequestAndProcessResponse(resetPeakDetectorRequest);
            var responseMessage = ReadPeakDetector();
            isSuccessful &= responseMessage.IsSuccessful;
            
            if (!isSuccessful)
            {
                return new ResetPeakDetectorResponseMessage(false);
            }

            return new ResetPeakDetectorResponseMessage(true)
            {
                PeakDetectorStatus = responseMessage.PeakDetectorStatus
            };
        }

        /// <summary>
        /// Sends the trim type as one byte with command 246. Byte 1 of the reply is the active
        /// flag, and three floats follow at offsets 2, 6 and 10. These floats are read with an
        /// extra false argument that the other reads in this class do not pass.
        /// </summary>
        public ReadTrimSettingsResponseMessage ReadTrimSettings(TrimType trimType)
        {
            var trimSettings = new TrimSettings();
            byte command = 246;

            var trimSettingsRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, new[] {(byte) trimType})
            };

            bool isSuccessful = SendRequestAndProcessResponse(trimSettingsRequest,
                response =>
                {
                    trimSettings.IsActive = response.CommunicationData[1] == 1;
                    trimSettings.InitialPercent = GetFloat(response.CommunicationData, 2, false);
                    trimSettings.Percent = GetFloat(response.CommunicationData, 6, false);
                    trimSettings.Shift = GetFloat(response.CommunicationData, 10, false);
                });

            if (!isSuccessful)
            {
                return new ReadTrimSettingsResponseMessage(false);
            }

            return new ReadTrimSettingsResponseMessage(true)
            {
                TrimSettings = trimSettings
            };
        }

        /// <summary>
        /// Two-byte payload: the trim type, then 1 to activate or 0 to deactivate. The new status
        /// is taken from reply byte 1, the same position as in the request, and is true only for a
        /// value of 1.
        /// </summary>
        public WriteTrimSettingsResponseMessage WriteTrimSettings(TrimType trimType, bool activateStatus)
        {
            bool newActivateStatus = false;

            byte command = 247;

            byte[] data = new[]
            {
                (byte) trimType, (byte) (activateStatus ? 1 : 0)
            };
            var trimSettingsRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount,
                    _isPrimaryMaster, _deviceAddressInternal, command, data)
            };

            bool isSuccessful = SendRequestAndProcessResponse(trimSettingsRequest,
                response => { newActivateStatus = response.CommunicationData[1] == 1; });

            if (!isSuccessful)
            {
                return new WriteTrimSettingsResponseMessage(false);
            }

            return new WriteTrimSettingsResponseMessage(true)
            {
                ActivateStatus = newActivateStatus
            };
        }

        /// <summary>
        /// The model given here is cast back to DeviceModel by CheckDeviceType and OnDisconnected,
        /// so it must be that type.
        /// </summary>
        public CommunicationController(DeviceModel deviceModel) : base(deviceModel)
        {
        }

        /// <summary>
        /// Identifies the connected device and builds the address that later requests use. Function
        /// 2 of the model is disabled before and after the check, whatever the outcome; only
        /// OnDisconnected enables it again. Any check that fails inside the callback throws, which
        /// triggers the info message and the rethrow below.
        /// </summary>
        protected override DeviceTypeCheckResult CheckDeviceType()
        {
            var deviceModel = (DeviceModel) _deviceModel;
            deviceModel.FunctionByIdDictionary[2].Enabled = false;
            deviceModel.UpdateFunctions();
            byte command = 0;
            // This request uses the preamble count plus 3 and the DeviceAddress property, not
            // _deviceAddressInternal, because the internal address is only built from this reply.
            var melvizaDeviceInfoRequest = new HartTransactionRequest(command)
            {
                CommunicationData = Methods
                    .CreateCommunicationData(_preambuleCount + 3, _isPrimaryMaster, DeviceAddress,
                        command)
            };
            bool isSuccessful =
                SendRequestAndProcessResponse(melvizaDeviceInfoRequest, response =>
                {
                    try
                    {
                        SendInfoMessage("Проверка устройства...", false);
                        // Byte 4 selects the layout of the response. A value of 7 means the
                        // manufacturer id is in bytes 17..18 and the 16-bit type is in bytes
                        // 1..2. A value of 5 means byte 1 must match on its own and byte 2 holds
                        // the type. Any other value is rejected.
                        var hartVersion = response.CommunicationData[4];
                        var deviceIdHigh = response.CommunicationData[1];
                        var deviceIdLow = response.CommunicationData[2];
                        ushort deviceId = 0;
                        if (hartVersion == 0x07)
                        {
                            // Manufacturer id is big-endian in bytes 17..18 and must equal the
                            // fixed constant, or the device is rejected.
                            int manufacturerId = (response.CommunicationData[17] << 8) + response.CommunicationData[18];
                            if (manufacturerId != 0x60B2)
                            {
                                ThrowDeviceIsNotSupportedException();
                            }

                            // Builds a 16-bit id from bytes 1 and 2; for example 0xE1 and 0x0A
                            // give 0xE10A.
                            deviceId = deviceIdHigh;
                            deviceId <<= 8;
                            deviceId += deviceIdLow;
                        }
                        else if (hartVersion == 0x05)
                        {
                            if (deviceIdHigh != 0xFD)
                            {
                                ThrowDeviceIsNotSupportedException();
                            }
                            
                            // With layout 5 only byte 2 is compared as the type, after byte 1 has
                            // passed its own check.
                            deviceId = deviceIdLow;
                        }
                        else
                        {
                            ThrowDeviceIsNotSupportedException();
                        }

                        // Both layouts must end with the same type id, so a device passes only
                        // when its type matches ID_F_H7.
                        if (deviceId != (ushort) DeviceId.ID_F_H7)
                        {
                            ThrowDeviceIsNotSupportedException();
                        }

                        // Same 24-bit unique id as in ReadDeviceInfo, taken from bytes 9..11.
                        var uniqueId = (response.CommunicationData[9] << 16) +
                                   (response.CommunicationData[10] << 8) + response.CommunicationData[11];
                        // Five-byte long address: the two id bytes from the reply, then the unique
                        // id split high to low. For example, 0x123456 gives 0x12, 0x34, 0x56.
                        var deviceAddress = new HartLongAddress
                        {
                            Address1 = deviceIdHigh,
                            Address2 = deviceIdLow,
                            Address3 = (byte) (uniqueId >> 16),
                            Address4 = (byte) ((uniqueId >> 8) & 0xFF),
                            Address5 = (byte) (uniqueId & 0xFF)
                        };

                        // Stores the new address; every later request in this class sends to it.
                        _deviceAddressInternal = new HartDeviceAddress(0, "shortTag", "longTag",
                            HartDeviceAddress.AddressingModeSelection.Hart5AndHart7LongAddressing, deviceAddress);
                    }
                    catch (Exception ex)
                    {
                        SendInfoMessage(ex.Message, true);
                        throw;
                    }
                });
            deviceModel.FunctionByIdDictionary[2].Enabled = false;
            deviceModel.UpdateFunctions();
            if (!isSuccessful)
            {
                return DeviceTypeCheckResult.WrongDeviceType;
            }

            return DeviceTypeCheckResult.VerificationCompletedSuccessfully;
        }

        /// <summary>
        /// Re-enables function 2 and refreshes the model functions, undoing the disable done by
        /// CheckDeviceType.
        /// </summary>
        protected override void OnDisconnected()
        {
            var deviceModel = (DeviceModel) _deviceModel;
            deviceModel.FunctionByIdDictionary[2].Enabled = true;
            deviceModel.UpdateFunctions();
        }

        /// <summary>
        /// Shared by each failed identification check; the FdtInvalidStateException it throws is
        /// caught and reported by the handler in CheckDeviceType.
        /// </summary>
        private void ThrowDeviceIsNotSupportedException()
        {
            throw new Fdt.FdtInvalidStateException("Устройство не поддерживается.");
        }
    }
}
