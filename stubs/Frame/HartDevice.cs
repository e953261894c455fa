// Stand-in for a HART field device: one simulated pressure transmitter answering Melviza's commands through
// IParentCommunication. It decodes each request frame, answers only its own address, and computes every reply
// from its state. Multi-byte values are big-endian, except the trim floats of command 246 (host byte order).
using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Communication;
using Fdt.Communication.Hart;
using Fdt.Datatypes.Hart;
using Fdt.Datatypes.Hart.BASIC;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Shared;

namespace Frame
{
    /// <summary>
    /// Simulates the device behind the DTM's parent channel. Each Begin call runs its body through
    /// Run as a DtmOperation. CommunicationRequest turns each HART frame into a response through
    /// TryDecode, Execute and GetDeviceStatus under one lock. Execute checks the minimum data
    /// length, then write protection, then runs the command on the public properties, which callers
    /// can also set directly; a configuration command that succeeds raises the change counter.
    /// RestoreDefaults fills the state at construction and on command 206. Connect hands out a
    /// fresh communication reference, but requests are answered whatever reference they carry.
    /// </summary>
    public class HartDevice : IParentCommunication
    {
        private const ushort ManufacturerId = 0x60B2;
        private const byte MinimumPreambles = 5;
        /// <summary>11 or more: Melviza offers the trims.</summary>
        private const byte SoftwareRevision = 12;

        private const int Success = 0;
        private const int InvalidSelection = 2;
        private const int TooFewDataBytes = 5;
        private const int InWriteProtectMode = 7;
        private const int NotImplemented = 64;

        /// <summary>
        /// Commands that change the configuration: refused with code 7 while write protection is on.
        /// </summary>
        private static readonly byte[] _configurationCommands =
            { 6, 17, 18, 19, 34, 35, 36, 37, 44, 47, 100, 202, 203, 205, 206, 208, 221, 224, 226, 247 };

        /// <summary>
        /// The fewest request data bytes each command needs; fewer are refused with code 5.
        /// </summary>
        private static readonly Dictionary<byte, int> _requestLengths = new Dictionary<byte, int>
        {
            { 6, 1 }, { 17, 24 }, { 18, 21 }, { 19, 3 }, { 34, 4 }, { 35, 9 }, { 40, 4 }, { 44, 1 }, { 47, 1 },
            { 100, 1 }, { 202, 9 }, { 203, 9 }, { 208, 4 }, { 213, 4 }, { 221, 3 }, { 224, 8 }, { 226, 1 },
            { 229, 5 }, { 246, 1 }, { 247, 2 },
        };

        private readonly object _sync = new object();
        private readonly DtmOperationController _operationController = new DtmOperationController();
        private Guid _communicationReference = Guid.Empty;

        public HartDevice(byte pollingAddress = 0, ushort expandedDeviceType = 0xE35B)
        {
            ExpandedDeviceType = expandedDeviceType;
            PollingAddress = pollingAddress;
            LoopCurrentMode = 1;
            RestoreDefaults();
        }

        // Identity. The long address is the expanded device type followed by the device id.
        public ushort ExpandedDeviceType { get; }
        public int DeviceId { get; } = 0x0A0B0C;
        public ushort ConfigurationChangeCounter { get; set; }
        public DeviceTypeCheckResult? LastDeviceTypeCheckResult { get; private set; }

        // Packed ASCII texts as stored: 6, 12 and 24 bytes; the date is day, month, year - 1900.
        public byte[] Tag { get; set; }
        public byte[] Descriptor { get; set; }
        public byte[] Date { get; set; }
        public byte[] Message { get; set; }

        // Measurement and output.
        public byte UnitCode { get; set; }
        public float UpperRangeValue { get; set; }
        public float LowerRangeValue { get; set; }
        public float Damping { get; set; }
        public byte TransferFunction { get; set; }
        public byte SqrtLinear { get; set; }
        public byte SqrtCutoff { get; set; }
        public byte SqrtHysteresis { get; set; }
        public byte AlarmLevel { get; set; }
        public float HighAlarmCurrent { get; set; }
        public byte LoopFilter { get; set; }
        /// <summary>0 = the loop current follows the PV.</summary>
        public float FixedLoopCurrent { get; set; }
        /// <summary>1 = the loop current is in use; 0 = parked at 4 mA (multidrop), as command 6 sets it.</summary>
        public byte LoopCurrentMode { get; set; }
        public uint AssemblyNumber { get; set; }
        public byte PollingAddress { get; set; }
        public uint Password { get; set; }
        public bool WriteProtected { get; set; }

        // Input: PV = AppliedInput * ScaleAdjustment + ZeroAdjustment, unless the simulation is on.
        public bool SimulationActive { get; set; }
        public float SimulatedValue { get; set; }
        public float AppliedInput { get; set; }
        public float ZeroAdjustment { get; set; }
        public float ScaleAdjustment { get; set; }
        /// <summary>The secondary variable, the sensor temperature in °C (peak detector only).</summary>
        public float SensorTemperature { get; set; }

        // Trims (commands 246, 247): stored only, they do not change the PV.
        public bool ZeroTrimActive { get; set; }
        public float ZeroTrimInitialPercent { get; set; }
        public float ZeroTrimPercent { get; set; }
        public float ZeroTrimShift { get; set; }
        public bool SpanTrimActive { get; set; }
        public float SpanTrimInitialPercent { get; set; }
        public float SpanTrimPercent { get; set; }
        public float SpanTrimShift { get; set; }

        // Peak detector (commands 227, 228).
        public float PvFactoryMin { get; set; }
        public float PvFactoryMax { get; set; }
        public float PvUserMin { get; set; }
        public float PvUserMax { get; set; }
        public float SvFactoryMin { get; set; }
        public float SvFactoryMax { get; set; }
        public float SvUserMin { get; set; }
        public float SvUserMax { get; set; }

        // Sensor limits of command 14, in the PV unit.
        public float SensorUpperLimit { get; set; }
        public float SensorLowerLimit { get; set; }
        public float MinimumSpan { get; set; }

        // Sensor data of command 214 (pressures in Pa); the low 24 bits of the serial code are command 14's serial.
        public byte SensorMaterial { get; set; }
        public byte SensorFilling { get; set; }
        /// <summary>Bits 0..5 membrane type, bit 6 gold, bit 7 PTFE.</summary>
        public byte SensorMembrane { get; set; }
        public byte SensorSealing { get; set; }
        public byte SensorConnection { get; set; }
        public byte SensorThread { get; set; }
        public byte SensorType { get; set; }
        public uint SensorSerialCode { get; set; }
        public int SensorMinPressure { get; set; }
        public int SensorMaxPressure { get; set; }
        public uint SensorOverpressure { get; set; }
        public uint SensorSpan { get; set; }
        public uint SensorStaticPressure { get; set; }

        // Command 210.
        public ushort SoftwareCrc { get; set; }
        public ushort MetrologicCrc { get; set; }
        public byte BodyType { get; set; }
        public bool HasTrims { get; set; }

        public float PrimaryValue
        {
            get { return SimulationActive ? SimulatedValue : AppliedInput * ScaleAdjustment + ZeroAdjustment; }
        }

        /// <summary>
        /// Linear: the PV's place in the range. Any other transfer function is taken as square root, with the
        /// output at 0 up to the cutoff (SqrtCutoff in steps of 0.2 %).
        /// </summary>
        public float PercentOfRange
        {
            get
            {
                float span = UpperRangeValue - LowerRangeValue;
                float linear = span == 0 ? 0 : (PrimaryValue - LowerRangeValue) / span * 100;

                return TransferFunction == 0 ? linear
                    : linear <= SqrtCutoff * 0.2f ? 0 : (float)(10 * Math.Sqrt(linear));
            }
        }

        /// <summary>
        /// The fixed current while fixed, 4 mA while parked (multidrop), else 4 to 20 mA from the percent of range,
        /// held within 3.8 to 20.5 mA.
        /// </summary>
        public float LoopCurrent
        {
            get
            {
                return FixedLoopCurrent != 0 ? FixedLoopCurrent
                    : LoopCurrentMode == 0 ? 4 : Math.Max(3.8f, Math.Min(20.5f, 4 + 16 * PercentOfRange / 100));
            }
        }

        public IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progress,
            AsyncCallback callback, object asyncState)
        {
            return Run("Connect", () =>
            {
                _communicationReference = Guid.NewGuid();

                return (ConnectResponse)new HartConnectResponse(_communicationReference, MinimumPreambles, true,
                    (request as HartConnectRequest)?.DeviceAddress);
            }, callback, asyncState);
        }

        public ConnectResponse EndConnect(IAsyncResult asyncResult)
        {
            return DtmOperation<ConnectResponse>.End(asyncResult);
        }

        public IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progress, AsyncCallback callback,
            object asyncState)
        {
            return Run("Disconnect", () => (DisconnectResponse)new HartDisconnectResponse(_communicationReference),
                callback, asyncState);
        }

        public DisconnectResponse EndDisconnect(IAsyncResult asyncResult)
        {
            return DtmOperation<DisconnectResponse>.End(asyncResult);
        }

        public IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid communicationReference,
            ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState)
        {
            return Run("CommunicationRequest", () =>
            {
                var responses = new FdtList<TransactionResponse>();
                responses.AddRange(requests.Select(request => Transact((HartTransactionRequest)request, communicationReference)));

                return responses;
            }, callback, asyncState);
        }

        public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult)
        {
            return DtmOperation<FdtList<TransactionResponse>>.End(asyncResult);
        }

        public void SetDeviceTypeCheckResult(DeviceTypeCheckResult result)
        {
            LastDeviceTypeCheckResult = result;
        }

        private IAsyncResult Run<T>(string name, Func<T> body, AsyncCallback callback, object asyncState)
        {
            var operation = new DtmOperation<T>(name, context => body(), callback, asyncState);
            _operationController.Start(operation, DtmOperationExecutionType.SyncronousNotAbortable);

            return operation;
        }

        /// <summary>
        /// A frame for another address, or a malformed one, gets silence: the no-response error the modem reports.
        /// </summary>
        private HartTransactionResponse Transact(HartTransactionRequest request, Guid communicationReference)
        {
            lock (_sync)
            {
                byte command;
                byte[] data;
                if (!TryDecode(request.CommunicationData, out command, out data))
                {
                    return new HartTransactionResponse
                    {
                        CommandNumber = request.CommandNumber,
                        Status = new HartStatus(),
                        ErrorInformation = new CommunicationError
                        {
                            Error = CommunicationErrors.Error9_NoResponse,
                            ErrorDescriptor = "Нет ответа от устройства.",
                        },
                        CommunicationReference = communicationReference,
                    };
                }

                var reply = new List<byte>();
                int responseCode = Execute(command, data, reply);

                return new HartTransactionResponse
                {
                    CommandNumber = command,
                    Status = new HartStatus
                    {
                        CommandStatus = responseCode,
                        CommunicationStatus = 0,
                        DeviceStatus = GetDeviceStatus(),
                    },
                    CommunicationData = responseCode == Success ? reply.ToArray() : new byte[0],
                    CommunicationReference = communicationReference,
                };
            }
        }

        /// <summary>
        /// Preambles 0xFF, delimiter 0x02 (1-byte address) or 0x82 (5-byte address), command, byte count, data, and
        /// the XOR of every byte from the delimiter on. The master bit 0x80 of the first address byte is ignored.
        /// </summary>
        private bool TryDecode(byte[] frame, out byte command, out byte[] data)
        {
            command = 0;
            data = null;
            int start = 0;
            while (frame != null && start < frame.Length && frame[start] == 0xFF)
            {
                start++;
            }

            if (frame == null || start >= frame.Length || (frame[start] != 0x02 && frame[start] != 0x82))
            {
                return false;
            }

            byte[] ownAddress = frame[start] == 0x02
                ? new[] { PollingAddress }
                : new[] { (byte)((ExpandedDeviceType >> 8) & 0x3F), (byte)ExpandedDeviceType,
                    (byte)(DeviceId >> 16), (byte)(DeviceId >> 8), (byte)DeviceId };
            int commandIndex = start + 1 + ownAddress.Length;
            if (commandIndex + 2 > frame.Length || commandIndex + 3 + frame[commandIndex + 1] != frame.Length)
            {
                return false;
            }

            byte[] address = frame.Skip(start + 1).Take(ownAddress.Length).ToArray();
            address[0] &= 0x3F;
            byte checksum = frame.Skip(start).Take(frame.Length - start - 1).Aggregate((byte)0, (crc, item) => (byte)(crc ^ item));
            if (!address.SequenceEqual(ownAddress) || checksum != frame[frame.Length - 1])
            {
                return false;
            }

            command = frame[commandIndex];
            data = frame.Skip(commandIndex + 2).Take(frame[commandIndex + 1]).ToArray();

            return true;
        }

        /// <summary>
        /// Runs one command on the state and fills the reply data. Returns the response code; a refused command
        /// replies with no data.
        /// </summary>
        private int Execute(byte command, byte[] data, List<byte> reply)
        {
            int length;
            if (_requestLengths.TryGetValue(command, out length) && data.Length < length)
            {
                return TooFewDataBytes;
            }

            bool changesConfiguration = _configurationCommands.Contains(command);
            if (changesConfiguration && WriteProtected)
            {
                return InWriteProtectMode;
            }

            switch (command)
            {
                case 0:
                    reply.Add(254);
                    AddNumber(reply, ExpandedDeviceType, 2);
                    // Preambles, HART revision, device, software and hardware revisions, flags.
                    reply.AddRange(new byte[] { MinimumPreambles, 7, 1, SoftwareRevision, 2, 0 });
                    AddNumber(reply, (uint)DeviceId, 3);
                    reply.AddRange(new byte[] { MinimumPreambles, 2 }); // response preambles, device variables
                    AddNumber(reply, ConfigurationChangeCounter, 2);
                    reply.Add(0); // extended device status
                    AddNumber(reply, ManufacturerId, 2);
                    AddNumber(reply, ManufacturerId, 2); // private label distributor
                    reply.Add(1); // profile: process automation device
                    break;
                case 1:
                    reply.Add(UnitCode);
                    AddFloats(reply, PrimaryValue);
                    break;
                case 2:
                    AddFloats(reply, LoopCurrent, PercentOfRange);
                    break;
                case 6:
                    if (data[0] > 63)
                    {
                        return InvalidSelection;
                    }

                    PollingAddress = data[0];
                    LoopCurrentMode = data.Length > 1 ? data[1] : (byte)(data[0] == 0 ? 1 : 0);
                    reply.AddRange(new[] { PollingAddress, LoopCurrentMode });
                    break;
                case 17:
                    Message = data.Take(24).ToArray();
                    goto case 12;
                case 12:
                    reply.AddRange(Fit(Message, 24));
                    break;
                case 18:
                    Tag = data.Take(6).ToArray();
                    Descriptor = data.Skip(6).Take(12).ToArray();
                    Date = data.Skip(18).Take(3).ToArray();
                    goto case 13;
                case 13:
                    reply.AddRange(Fit(Tag, 6).Concat(Fit(Descriptor, 12)).Concat(Fit(Date, 3)));
                    break;
                case 14:
                    AddNumber(reply, SensorSerialCode, 3);
                    reply.Add(UnitCode);
                    AddFloats(reply, SensorUpperLimit, SensorLowerLimit, MinimumSpan);
                    break;
                case 15:
                    reply.AddRange(new[] { AlarmLevel, TransferFunction, UnitCode });
                    AddFloats(reply, UpperRangeValue, LowerRangeValue, Damping);
                    // Write protection, reserved, analog channel flags.
                    reply.AddRange(new byte[] { (byte)(WriteProtected ? 1 : 0), 250, 0 });
                    break;
                case 19:
                    AssemblyNumber = (uint)ReadNumber(data, 0, 3);
                    AddNumber(reply, AssemblyNumber, 3);
                    break;
                case 34:
                    Damping = ReadFloat(data, 0);
                    AddFloats(reply, Damping);
                    break;
                case 35:
                    // Commands 35, 36 and 37 take any values here, with no check against
                    // SensorUpperLimit, SensorLowerLimit or MinimumSpan, though command 14 reports
                    // those. The HART commands define refusal codes for out-of-limit range values
                    // and for too small a span, and this stub never returns them.
                    UnitCode = data[0];
                    UpperRangeValue = ReadFloat(data, 1);
                    LowerRangeValue = ReadFloat(data, 5);
                    reply.Add(UnitCode);
                    AddFloats(reply, UpperRangeValue, LowerRangeValue);
                    break;
                case 36:
                    UpperRangeValue = PrimaryValue;
                    break;
                case 37:
                    LowerRangeValue = PrimaryValue;
                    break;
                case 40:
                    FixedLoopCurrent = ReadFloat(data, 0);
                    AddFloats(reply, LoopCurrent);
                    break;
                case 42:
                    // A reset leaves the volatile modes: the fixed current and the simulation.
                    FixedLoopCurrent = 0;
                    SimulationActive = false;
                    break;
                case 44:
                    UnitCode = data[0];
                    reply.Add(UnitCode);
                    break;
                case 47:
                    TransferFunction = data[0];
                    reply.Add(TransferFunction);
                    break;
                case 48:
                    reply.AddRange(new byte[8]); // device-specific status, extended status, operating mode
                    reply.Add((byte)(WriteProtected ? 0x80 : 0));
                    break;
                case 100:
                    AlarmLevel = data[0];
                    reply.Add(AlarmLevel);
                    break;
                case 221:
                    SqrtLinear = data[0];
                    SqrtCutoff = data[1];
                    SqrtHysteresis = data[2];
                    goto case 201;
                case 201:
                    reply.AddRange(new[] { SqrtLinear, SqrtCutoff, SqrtHysteresis });
                    break;
                case 202:
                case 203:
                    // Data: 1, the raw value (command 204), the reference value. Afterwards the raw value reads as
                    // the reference value: zero moves the offset, scale the gain.
                    float raw = ReadFloat(data, 1);
                    float reference = ReadFloat(data, 5);
                    if (command == 203 && raw == 0)
                    {
                        return InvalidSelection;
                    }

                    if (command == 202)
                    {
                        ZeroAdjustment = reference - raw * ScaleAdjustment;
                    }
                    else
                    {
                        ScaleAdjustment = (reference - ZeroAdjustment) / raw;
                    }

                    reply.AddRange(data.Take(9));
                    break;
                case 204:
                    reply.Add(data.Length > 0 ? data[0] : (byte)1);
                    AddFloats(reply, AppliedInput);
                    break;
                case 205:
                    ZeroAdjustment = 0;
                    ScaleAdjustment = 1;
                    reply.AddRange(data.Take(1));
                    break;
                case 206:
                    RestoreDefaults();
                    break;
                case 208:
                    HighAlarmCurrent = ReadFloat(data, 0);
                    goto case 207;
                case 207:
                    AddFloats(reply, HighAlarmCurrent);
                    break;
                case 210:
                    AddNumber(reply, SoftwareCrc, 2);
                    AddNumber(reply, MetrologicCrc, 2);
                    reply.AddRange(new byte[] { 0, BodyType, (byte)(HasTrims ? 1 : 0) }); // byte 4 reserved
                    break;
                case 213:
                    // While protection is off, a nonzero password is stored and turns it on (0 changes nothing).
                    // While on, the stored password turns it off and any other leaves it on.
                    uint password = (uint)ReadNumber(data, 0, 4);
                    if (!WriteProtected && password != 0)
                    {
                        Password = password;
                        WriteProtected = true;
                    }
                    else if (WriteProtected && password == Password)
                    {
                        WriteProtected = false;
                    }

                    reply.Add((byte)(WriteProtected ? 1 : 0));
                    break;
                case 214:
                    reply.AddRange(new[] { SensorMaterial, SensorFilling, SensorMembrane, SensorSealing,
                        SensorConnection, SensorThread, SensorType });
                    foreach (uint value in new[] { SensorSerialCode, (uint)SensorMinPressure, (uint)SensorMaxPressure,
                        SensorOverpressure, SensorSpan, SensorStaticPressure })
                    {
                        AddNumber(reply, value, 4);
                    }
                    break;
                case 224:
                    LowerRangeValue = ReadFloat(data, 0);
                    UpperRangeValue = ReadFloat(data, 4);
                    AddFloats(reply, LowerRangeValue, UpperRangeValue);
                    break;
                case 226:
                    LoopFilter = data[0];
                    goto case 225;
                case 225:
                    reply.Add(LoopFilter);
                    break;
                case 227:
                    AddFloats(reply, PvFactoryMin, PvFactoryMax, PvUserMin, PvUserMax,
                        SvFactoryMin, SvFactoryMax, SvUserMin, SvUserMax);
                    break;
                case 228:
                    PvUserMin = PvUserMax = PrimaryValue;
                    SvUserMin = SvUserMax = SensorTemperature;
                    break;
                case 229:
                    SimulationActive = data[0] == 1;
                    SimulatedValue = ReadFloat(data, 1);
                    reply.Add((byte)(SimulationActive ? 1 : 0));
                    AddFloats(reply, SimulatedValue);
                    break;
                case 247:
                    if (data[0] == 0)
                    {
                        ZeroTrimActive = data[1] == 1;
                    }
                    else if (data[0] == 1)
                    {
                        SpanTrimActive = data[1] == 1;
                    }
                    goto case 246;
                case 246:
                    // Data: the trim type, 0 zero or 1 span. Reply: the type, the active flag and three floats in
                    // host byte order, as Melviza reads them.
                    if (data[0] > 1)
                    {
                        return InvalidSelection;
                    }

                    bool isSpan = data[0] == 1;
                    reply.AddRange(new[] { data[0], (byte)((isSpan ? SpanTrimActive : ZeroTrimActive) ? 1 : 0) });
                    foreach (float value in isSpan ? new[] { SpanTrimInitialPercent, SpanTrimPercent, SpanTrimShift }
                        : new[] { ZeroTrimInitialPercent, ZeroTrimPercent, ZeroTrimShift })
                    {
                        reply.AddRange(BitConverter.GetBytes(value));
                    }
                    break;
                // Any other command gets code 64 here, universal ones such as 3, 11, 16 and 38
                // among them, whereas HART requires a device to implement every universal command.
                default:
                    return NotImplemented;
            }

            if (changesConfiguration)
            {
                ConfigurationChangeCounter++;
            }

            return Success;
        }

        /// <summary>
        /// 0x01 PV outside the sensor limits, 0x04 loop current held at its limits, 0x08 loop current fixed.
        /// </summary>
        private int GetDeviceStatus()
        {
            // Only bits 0x01, 0x04 and 0x08 are ever set. The HART device status byte also defines
            // configuration changed (0x40), cold start (0x20) and more status available (0x10),
            // and this stub never raises them, not even after a configuration command has raised
            // the change counter.
            float current = 4 + 16 * PercentOfRange / 100;
            bool isFixed = FixedLoopCurrent != 0 || LoopCurrentMode == 0;

            return (PrimaryValue < SensorLowerLimit || PrimaryValue > SensorUpperLimit ? 0x01 : 0)
                | (!isFixed && (current < 3.8f || current > 20.5f) ? 0x04 : 0)
                | (isFixed ? 0x08 : 0);
        }

        /// <summary>
        /// The factory configuration (command 206). Identity, the change counter, the polling address and the loop
        /// current mode are kept, so the device stays where the master finds it.
        /// </summary>
        private void RestoreDefaults()
        {
            Tag = Pack("PT-101", 8);
            Descriptor = Pack("PRESSURE XMTR", 16);
            Date = new byte[] { 15, 1, 124 }; // 15.01.2024
            Message = Pack("MELVIZA HART STAND-IN DEVICE", 32);

            UnitCode = 12; // kPa
            UpperRangeValue = 100;
            LowerRangeValue = 0;
            Damping = 1;
            TransferFunction = 0; // linear
            SqrtLinear = 5;
            SqrtCutoff = 3;
            SqrtHysteresis = 1;
            AlarmLevel = 0; // high
            HighAlarmCurrent = 21.5f;
            LoopFilter = 1;
            FixedLoopCurrent = 0;
            AssemblyNumber = 100200;
            Password = 0;
            WriteProtected = false;

            SimulationActive = false;
            SimulatedValue = 0;
            AppliedInput = 25;
            ZeroAdjustment = 0;
            ScaleAdjustment = 1;
            SensorTemperature = 23;

            ZeroTrimActive = SpanTrimActive = false;
            ZeroTrimInitialPercent = ZeroTrimPercent = ZeroTrimShift = SpanTrimShift = 0;
            SpanTrimInitialPercent = SpanTrimPercent = 100;

            PvFactoryMin = -2.5f;
            PvFactoryMax = 160;
            PvUserMin = PvUserMax = AppliedInput;
            SvFactoryMin = -20;
            SvFactoryMax = 45;
            SvUserMin = SvUserMax = SensorTemperature;

            SensorUpperLimit = 250;
            SensorLowerLimit = -100;
            MinimumSpan = 2.5f;

            SensorMaterial = 4; // SS316L
            SensorFilling = 2; // silicone oil
            SensorMembrane = 4; // SS316L, no gold, no PTFE
            SensorSealing = 4; // welded
            SensorConnection = 1;
            SensorThread = 2; // M20x1.5
            SensorType = 1; // gauge
            SensorSerialCode = 0x012345;
            SensorMinPressure = -100000;
            SensorMaxPressure = 250000;
            SensorOverpressure = 1000000;
            SensorSpan = 2500;
            SensorStaticPressure = 0;

            SoftwareCrc = 0x1A2B;
            MetrologicCrc = 0x3C4D;
            BodyType = 1; // T
            HasTrims = true;
        }

        private static byte[] Pack(string text, int length)
        {
            return PackedString.GetBytes(PackedString.GetTemplateString(text, length));
        }

        private static byte[] Fit(byte[] bytes, int length)
        {
            var result = new byte[length];
            Array.Copy(bytes ?? new byte[0], result, Math.Min(length, bytes?.Length ?? 0));

            return result;
        }

        private static void AddFloats(List<byte> reply, params float[] values)
        {
            foreach (float value in values)
            {
                AddNumber(reply, BitConverter.ToUInt32(BitConverter.GetBytes(value), 0), 4);
            }
        }

        private static float ReadFloat(byte[] data, int index)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes((uint)ReadNumber(data, index, 4)), 0);
        }

        private static void AddNumber(List<byte> reply, uint value, int byteCount)
        {
            for (int shift = (byteCount - 1) * 8; shift >= 0; shift -= 8)
            {
                reply.Add((byte)(value >> shift));
            }
        }

        private static long ReadNumber(byte[] data, int index, int byteCount)
        {
            long value = 0;
            for (int i = index; i < index + byteCount; i++)
            {
                value = (value << 8) | data[i];
            }

            return value;
        }
    }
}
