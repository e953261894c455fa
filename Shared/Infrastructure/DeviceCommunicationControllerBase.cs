/*
 * Drives a HART field device through the FDT parent communication channel: it connects and
 * disconnects as DTM operations, then runs single HART commands whose responses are checked and
 * decoded into view-model messages. StartCommunication stores the communication reference,
 * primary-master flag and preamble count, and every later request frame is built from them. Each
 * public command method goes through SendRequestAndProcessResponse →
 * TrySendRequestAndProcessResponseInternal → SendRequest, and decodes the payload only when the
 * transport and the HART status bytes show no error. Failures and received responses are reported
 * to the UI as last-message events, and device status bits are pushed as a UI event on each
 * checked response once connected.
 */
using Fdt;
using Fdt.Communication;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Network.Hart;
using Fdt.Hart;
using Shared.Enums;
using Shared.Messages;
using Shared.ParametersViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AdditionalDeviceInfo = Shared.ParametersViewModels.AdditionalDeviceInfo;

namespace Shared.Infrastructure
{
    public class DeviceCommunicationControllerBase : ICommunicationController
    {
        /// <summary>
        /// Owner of the DTM component whose logger, UI function events, operation runner and parent
        /// channel every method here uses; the constructor guarantees it is non-null.
        /// </summary>
        protected readonly DeviceModelBase _deviceModel;
        /// <summary>
        /// Address written into each transaction frame by Methods.CreateCommunicationData; it is
        /// protected, so derived classes can set it, and it is distinct from the DeviceAddress
        /// passed to the connect request.
        /// </summary>
        protected HartDeviceAddress _deviceAddressInternal;
        /// <summary>
        /// Set from the connect response and passed with every communication request and with the
        /// disconnect request.
        /// </summary>
        private Guid _communicationReference = Guid.Empty;
        /// <summary>
        /// Primary-master flag and preamble count from the connect response; both feed the framing
        /// of every request.
        /// </summary>
        protected bool _isPrimaryMaster;
        protected int _preambuleCount;
        /// <summary>
        /// True only while StartCommunication runs, so that SendRequest accepts traffic (such as
        /// from CheckDeviceType) before IsConnected is set.
        /// </summary>
        protected bool _isConnectionInProgress;


        /// <summary>
        /// Throws ArgumentNullException when no device model is given.
        /// </summary>
        public DeviceCommunicationControllerBase(DeviceModelBase deviceModel)
        {
            _deviceModel = deviceModel ?? throw new ArgumentNullException(nameof(deviceModel));
        }


        /// <summary>
        /// Set true only at the end of a successful StartCommunication and set false in
        /// EndStopCommunication, so it stays true while the disconnect operation itself runs.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// Default target for the connect request: polling address 0 with short-frame addressing
        /// and an all-zero long address.
        /// </summary>
        public HartDeviceAddress DeviceAddress { get; set; } = new HartDeviceAddress(0, "shortTag", "longTag",
            HartDeviceAddress.AddressingModeSelection.ShortFrameAddress, new HartLongAddress(0, 0, 0, 0, 0));


        /// <summary>
        /// Builds the disconnect operation, starts it on the DTM operation runner and returns it as
        /// the IAsyncResult that EndStopCommunication later completes.
        /// </summary>
        private DtmOperation CreateAndStartStopCommunicationOperation(AsyncCallback callback)
        {
            DtmOperation operation = new DtmOperation("Disconnect", context =>
            {
                _deviceModel.DtmComponent.Logger.LogWarning(this, "Disconnect.");
                _deviceModel.DtmComponent.Logger.LogWarning(this, "Begin disconnect.");

                // The in-progress flag is raised and cleared around the disconnect so the UI can
                // reflect it; the final status message reports disconnected even when no
                // connection existed.
                _deviceModel.DtmComponent.Functions.SendUiFunctionEvent(new IsDisconnectionInProgressMessage(true));

                // The channel is only disconnected when a connection was established; the 200 ms
                // pauses on each side run only in that case.
                if (IsConnected)
                {
                    Thread.Sleep(200);
                    Disconnect();
                    Thread.Sleep(200);
                }

                _deviceModel.DtmComponent.Functions.SendUiFunctionEvent(new IsDisconnectionInProgressMessage(false));

                _deviceModel.DtmComponent.Functions.SendUiFunctionEvent(new UpdateConnectionStatusMessage(false));

                _deviceModel.DtmComponent.Logger.LogWarning(this, "End disconnect.");
            }, callback);

            _deviceModel.DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.ExternalAndEvented);

            return operation;
        }


        /// <summary>
        /// Sends a disconnect for the stored communication reference with pending transactions
        /// aborted and blocks in EndDisconnect until it finishes. Any exception from EndDisconnect
        /// is swallowed, and in that case OnDisconnected is not called.
        /// </summary>
        private void Disconnect()
        {
            IAsyncResult beginDisconnect = _deviceModel.DtmComponent.ParentCommunicationChannel.Communication
                .BeginDisconnect(new HartDisconnectRequest(_communicationReference)
                {
                    AbortPendingTransactions = true,
                }, null, null, null);

            try
            {
                _deviceModel.DtmComponent.ParentCommunicationChannel.Communication.EndDisconnect(beginDisconnect);
                OnDisconnected();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Hook for derived classes, run only after EndDisconnect returned without an exception.
        /// </summary>
        protected virtual void OnDisconnected()
        {
        }


        /// <summary>
        /// Called during StartCommunication while requests are allowed through. Only
        /// VerificationCompletedSuccessfully lets the connection complete; this base version
        /// returns VerifyCompleted, so a derived class must override it to reach the connected
        /// state.
        /// </summary>
        protected virtual DeviceTypeCheckResult CheckDeviceType()
        {
            return DeviceTypeCheckResult.VerifyCompleted;
        }


        protected void SendInfoMessage(string info, bool isError = false)
        {
            _deviceModel.DtmComponent.Functions.SendUiFunctionEvent(new UpdateLastMessage(info, isError));
        }


        /// <summary>
        /// Reports to the UI that a response arrived for the given HART command number; SendRequest
        /// calls it for each accepted response.
        /// </summary>
        private void SendResponseReceivedMessage(int commandNumber)
        {
            SendInfoMessage(string.Format("Получен ответ команды HART {0}.", commandNumber), false);
        }


        /// <summary>
        /// Reads a 4-byte float at index; by default the bytes are reversed, turning big-endian
        /// wire order into the order BitConverter expects on a little-endian machine. Example:
        /// bytes 3F 80 00 00 at index 1 become 00 00 80 3F and decode to 1.0. If fewer than 4 bytes
        /// remain, BitConverter throws ArgumentException, which callers report through the general
        /// exception path.
        /// </summary>
        protected static float GetFloat(byte[] data, int index, bool reverseBytes = true)
        {
            if (reverseBytes)
            {
                return BitConverter.ToSingle(data.Skip(index).Take(4).Reverse().ToArray(), 0);
            }
            else
                return BitConverter.ToSingle(data.Skip(index).Take(4).ToArray(), 0);
        }


        /// <summary>
        /// Same reversal for 2 bytes: {0x01, 0x02} at index 0 becomes {0x02, 0x01} and yields
        /// 0x0102 = 258 on a little-endian machine.
        /// </summary>
        protected static ushort GetUshort(byte[] data, int index)
        {
            return BitConverter.ToUInt16(data.Skip(index).Take(2).Reverse().ToArray(), 0);
        }


        /// <summary>
        /// Same big-endian reversal for 4 bytes, read as unsigned.
        /// </summary>
        protected static uint GetUint(byte[] data, int index)
        {
            return BitConverter.ToUInt32(data.Skip(index).Take(4).Reverse().ToArray(), 0);
        }

        /// <summary>
        /// Same big-endian reversal for 4 bytes, read as signed.
        /// </summary>
        protected static int GetInt(byte[] data, int index)
        {
            return BitConverter.ToInt32(data.Skip(index).Take(4).Reverse().ToArray(), 0);
        }


        /// <summary>
        /// Sends one transaction and blocks until the channel answers. It returns null without
        /// sending when neither connecting nor connected, and it throws InvalidOperationException
        /// unless exactly one HART response comes back.
        /// </summary>
        private HartTransactionResponse SendRequest(HartTransactionRequest request)
        {
            if (!_isConnectionInProgress && !IsConnected)
                return null;

            IParentCommunication communication = _deviceModel.DtmComponent.ParentCommunicationChannel.Communication;

            FdtList<TransactionRequest> requests = new FdtList<TransactionRequest>();
            requests.Add(request);
            IAsyncResult communicationRequestResult = communication.BeginCommunicationRequest(requests, _communicationReference, null, null, null);

            FdtList<TransactionResponse> responsesResult = _deviceModel.DtmComponent.ParentCommunicationChannel.Communication.EndCommunicationRequest(communicationRequestResult);

            if (responsesResult.Count == 1 && responsesResult[0] is HartTransactionResponse hartTransactionResponse)
            {
                SendResponseReceivedMessage(hartTransactionResponse.CommandNumber);

                return hartTransactionResponse;
            }
            else
                throw new InvalidOperationException();
        }


        /// <summary>
        /// Runs a request and its decoding handler, and turns every failure into false plus an
        /// error text. A null error with false means the request was not sent because there was no
        /// connection. The handler runs only after transport errors and status errors have been
        /// ruled out.
        /// </summary>
        private bool TrySendRequestAndProcessResponseInternal(HartTransactionRequest request, Action<HartTransactionResponse> handler, out string error)
        {
            HartTransactionResponse hartTransactionResponse;
            try
            {
                hartTransactionResponse = SendRequest(request);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            if (hartTransactionResponse == null)
            {
                error = null;
                return false;
            }
            else if (hartTransactionResponse.ErrorInformation != null)
            {
                // A transport-level error carried in the response wins over the status bytes,
                // which are then not examined.
                error = hartTransactionResponse.ErrorInformation.ErrorDescriptor;
                return false;
            }
            else
            {
                string checkResponseStatusError = CheckResponseStatusError(hartTransactionResponse.Status);

                if (checkResponseStatusError != null)
                {
                    error = checkResponseStatusError;
                    return false;
                }

                try
                {
                    // Handlers index directly into CommunicationData, so a response that is too
                    // short shows up as IndexOutOfRangeException and is reported with a generic
                    // decode-failure text. Other exceptions, such as an invalid DateTime built
                    // from received bytes, are reported with their own message.
                    handler?.Invoke(hartTransactionResponse);
                }
                catch (IndexOutOfRangeException)
                {
                    error = "Не удалось обработать ответ устройства.";
                    return false;
                }
                catch (Exception ex)
                {
                    // In debug builds, a non-index exception from the handler of command 2 trips
                    // this assertion.
                    Debug.Assert(request.CommandNumber != 2);

                    error = ex.Message;
                    return false;
                }

                error = null;
                return true;
            }
        }


        /// <summary>
        /// Public entry point for a single command: it reports an error to the UI only when there
        /// is error text, so requests refused for lack of a connection fail silently.
        /// </summary>
        protected bool SendRequestAndProcessResponse(HartTransactionRequest request, Action<HartTransactionResponse> handler = null)
        {
            if (!TrySendRequestAndProcessResponseInternal(request, handler, out string error))
            {
                if(error != null)
                {
                    SendCommandError(request.CommandNumber, error);
                }

                return false;
            }

            return true;
        }


        /// <summary>
        /// Maps the device status byte onto flags, one bit each from 0x80 down to 0x01. Example:
        /// 0x41 sets ConfigurationChanged and PrimaryVariableOutOfRange.
        /// </summary>
        private DeviceStatus CreateDeviceStatus(int deviceStatusValue)
        {
            return new DeviceStatus()
            {
                DeviceFaulty = (deviceStatusValue & 0x80) != 0,
                ConfigurationChanged = (deviceStatusValue & 0x40) != 0,
                ColdStart = (deviceStatusValue & 0x20) != 0,
                AdditionalDeviceStatusAvailable = (deviceStatusValue & 0x10) != 0,
                AnalogOutputFixed = (deviceStatusValue & 0x08) != 0,
                AnalogOutputInSaturation = (deviceStatusValue & 0x04) != 0,
                SecondaryVariableOutOfRange = (deviceStatusValue & 0x02) != 0,
                PrimaryVariableOutOfRange = (deviceStatusValue & 0x01) != 0
            };
        }


        /// <summary>
        /// Pushes the decoded device status to the UI only when already connected, not during the
        /// connection check. It then returns the description of the command status if that value is
        /// nonzero and defined in CommandError, otherwise the description of a nonzero, defined
        /// communication status. Undefined nonzero codes and all-zero status return null, which is
        /// treated as success.
        /// </summary>
        private string CheckResponseStatusError(HartStatus status)
        {
            if (IsConnected)
            {
                _deviceModel.DtmComponent.Functions.SendUiFunctionEvent(new UpdateDeviceStatusMessage(CreateDeviceStatus(status.DeviceStatus)));
            }

            if (status.CommandStatus != 0
                && Enum.IsDefined(typeof(CommandError),(CommandError)(byte)status.CommandStatus))
            {
                return ((CommandError)(byte)status.CommandStatus).GetDescription() + ".";
            }
            else if (status.CommunicationStatus != 0
                && Enum.IsDefined(typeof(CommunicationError), (CommunicationError)(byte)status.CommunicationStatus))
            {
                return ((CommunicationError)(byte)status.CommunicationStatus).GetDescription() + ".";
            }

            return null;
        }


        /// <summary>
        /// Formats an error report that names the HART command number and the error text, sent as
        /// an error message.
        /// </summary>
        private void SendCommandError(int commandNumber, string error)
        {
            SendInfoMessage(string.Format("Команда HART {0}. Ошибка. {1}", commandNumber, error), true);
        }


        /// <summary>
        /// Decodes the first two device-specific status bytes and one standardized byte into flags.
        /// Bits 0x01, 0x10 and 0x40 of the standardized byte are not mapped. Example:
        /// device-specific byte 0 = 0x21 sets PrimarySensitiveElementInShortCurcuit and
        /// CoreTemperatureOutOfRange.
        /// </summary>
        private AdditionalDeviceStatus CreateAdditionalDeviceStatus(byte statusDeviceSpecific0Value, 
            byte statusDeviceSpecific1Value, byte statusStandartdized0Value)
        {
            return new AdditionalDeviceStatus()
            {
                PrimarySensitiveElementInShortCurcuit = (statusDeviceSpecific0Value & 0x01) != 0,
                PrimarySensitiveElementInOpenCurcuit = (statusDeviceSpecific0Value & 0x02) != 0,
                SecondarySensitiveElementInShortCurcuit = (statusDeviceSpecific0Value & 0x04) != 0,
                SecondarySensitiveElementInOpenCurcuit = (statusDeviceSpecific0Value & 0x08) != 0,
                ThermopairColdJunctionDisabled = (statusDeviceSpecific0Value & 0x10) != 0,
                CoreTemperatureOutOfRange = (statusDeviceSpecific0Value & 0x20) != 0,

                DeviceSettingsSectorDamaged = (statusDeviceSpecific1Value & 0x01) != 0,
                ReserveDeviceSettingsSectorDamaged = (statusDeviceSpecific1Value & 0x02) != 0,
                FactorySettingsSectorDamaged = (statusDeviceSpecific1Value & 0x04) != 0,
                SoftwareCrcError = (statusDeviceSpecific1Value & 0x08) != 0,
                MetrologicSoftwareCrcError = (statusDeviceSpecific1Value & 0x10) != 0,

                RomDamaged = (statusStandartdized0Value & 0x02) != 0,
                RamDamaged = (statusStandartdized0Value & 0x04) != 0,
                WatchdogWorked = (statusStandartdized0Value & 0x08) != 0,
                EnvironmentParametersOutOfRange = (statusStandartdized0Value & 0x20) != 0,
                WriteProtectionEnabled = (statusStandartdized0Value & 0x80) != 0,
            };
        }


        /// <summary>
        /// Starts the connect operation asynchronously and returns at once; the outcome reaches the
        /// UI only through messages.
        /// </summary>
        public void StartCommunication(ConnectMode onlineConnectMode, DeviceTypeCheckMode deviceTypeCheckMode)
        {
            DtmOperation operation = new DtmOperation("Connect", context =>
            {
                // The in-progress flag is set before any request so that SendRequest lets
                // CheckDeviceType traffic through, and sequential communication is switched on for
                // the channel.
                Thread.Sleep(500);
                _isConnectionInProgress = true;
                _deviceModel.DtmComponent.ParentCommunicationChannel.UseSequentialCommunication = true;

                HartConnectRequest requestConnect = new HartConnectRequest(HartBasicInfo.ProtocolId, _deviceModel.DtmComponent.RuntimeInformation.DtmSystemTag, DeviceAddress);

                // The abort-message callback passed here is empty, so abort notices from the
                // channel are not acted on.
                IAsyncResult beginConnect = _deviceModel.DtmComponent.ParentCommunicationChannel.Communication
                    .BeginConnect(requestConnect, (abortMessage) =>
                {
                }, null, null, null);

                // On a connect failure, IsConnected stays false and no connection status message
                // is sent; the failure is shown as the last message. Disconnect is still issued to
                // release the channel.
                try
                {
                    HartConnectResponse responseConnect = (HartConnectResponse)_deviceModel.DtmComponent.ParentCommunicationChannel.Communication.EndConnect(beginConnect);
                    // These three values must be stored before CheckDeviceType runs, because
                    // request framing depends on them.
                    _communicationReference = responseConnect.CommunicationReference;
                    _isPrimaryMaster = responseConnect.PrimaryMaster;
                    _preambuleCount = responseConnect.PreambleCount;
                }
                catch (Exception ex)
                {
                    SendInfoMessage(string.Format("Подключение. Ошибка. {0}", ex.Message), true);
                    _isConnectionInProgress = false;
                    Disconnect();
                    return;
                }

                var checkResult = CheckDeviceType();
                // The check result is reported to the channel before it is acted on, whether or
                // not it succeeded.
                _deviceModel.DtmComponent.ParentCommunicationChannel.Communication.SetDeviceTypeCheckResult(checkResult);

                if (checkResult != DeviceTypeCheckResult.VerificationCompletedSuccessfully)
                {
                    _isConnectionInProgress = false;
                    Disconnect();
                    return;
                }

                // The in-progress flag is cleared before IsConnected is set; from then on
                // SendRequest relies on IsConnected alone.
                _isConnectionInProgress = false;
                IsConnected = true;

                _deviceModel.DtmComponent.Functions.SendUiFunctionEvent(new UpdateConnectionStatusMessage(true));

            });

            _deviceModel.DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.ExternalAndEvented);
        }


        /// <summary>
        /// Begins the asynchronous disconnect; the progress and asyncState arguments are not passed
        /// on.
        /// </summary>
        public IAsyncResult BeginStopCommunication(ProgressCallback progress, AsyncCallback callback,
            object asyncState)
        {
            return CreateAndStartStopCommunicationOperation(callback);
        }


        /// <summary>
        /// Waits for the disconnect operation to finish and only then clears IsConnected, so
        /// commands are still accepted until this call returns.
        /// </summary>
        public void EndStopCommunication(IAsyncResult asyncResult)
        {
            _deviceModel.DtmComponent.Logger.LogWarning(this, "EndStopCommunication.");

            DtmOperation.End(asyncResult);

            IsConnected = false;
        }


        /// <summary>
        /// Sends command 13 and then command 12. Because of &amp;=, the second request is sent even
        /// if the first failed, and the info is returned only when both succeed. Command 13 data:
        /// packed tag in bytes 0–5, description in bytes 6–17, then day at 18, month at 19, and the
        /// year offset from 1900 at 20.
        /// </summary>
        public ReadAdditionalDeviceInfoResponseMessage ReadAdditionalDeviceInfo()
        {
            AdditionalDeviceInfo additionalInfo = new AdditionalDeviceInfo();

            byte command = 13;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };

            // An out-of-range day or month makes the DateTime constructor throw, which turns into
            // a failed command with that exception's message.
            bool isOk = SendRequestAndProcessResponse(request, response =>
            {
                additionalInfo.Tag = PackedString.GetString(response.CommunicationData.Take(6).ToArray());
                additionalInfo.Description = PackedString.GetString(response.CommunicationData.Skip(6).Take(12).ToArray());
                additionalInfo.Date = new DateTime(response.CommunicationData[20] + 1900, response.CommunicationData[19], response.CommunicationData[18]);
            });

            command = 12;
            request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };

            // The note is decoded from the first 24 bytes of the command 12 data.
            isOk &= SendRequestAndProcessResponse(request, response =>
            {
                additionalInfo.Note = PackedString.GetString(response.CommunicationData.Take(24).ToArray());
            });

            if (!isOk)
            {
                return new ReadAdditionalDeviceInfoResponseMessage(false);
            }

            return new ReadAdditionalDeviceInfoResponseMessage(true)
            {
                AdditionalDeviceInfo = additionalInfo,
            };
        }


        /// <summary>
        /// Writes tag, description and date with command 18, then the note with command 17. Each
        /// echoed response is decoded into NewAdditionalDeviceInfo, which is returned only when
        /// both commands succeed. The texts are padded to 8, 16 and 32 characters before packing,
        /// and the read side slices 6, 12 and 24 bytes.
        /// </summary>
        public WriteAdditionalDeviceInfoResponseMessage WriteAdditionalDeviceInfo(AdditionalDeviceInfo additionalDeviceInfo)
        {
            AdditionalDeviceInfo newAdditionalInfo = new AdditionalDeviceInfo();

            List<byte> requestData = new List<byte>();
            requestData.AddRange(PackedString.GetBytes(PackedString.GetTemplateString(additionalDeviceInfo.Tag, 8)));
            requestData.AddRange(PackedString.GetBytes(PackedString.GetTemplateString(additionalDeviceInfo.Description, 16)));
            // Date bytes go day, month, year minus 1900, matching the offsets 18–20 that the
            // response handler reads back.
            requestData.Add((byte)additionalDeviceInfo.Date.Day);
            requestData.Add((byte)additionalDeviceInfo.Date.Month);
            requestData.Add((byte)(additionalDeviceInfo.Date.Year - 1900));

            byte command = 18;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, requestData.ToArray()),
            };

            bool isOk = SendRequestAndProcessResponse(request, response =>
            {
                newAdditionalInfo.Tag = PackedString.GetString(response.CommunicationData.Take(6).ToArray());
                newAdditionalInfo.Description = PackedString.GetString(response.CommunicationData.Skip(6).Take(12).ToArray());
                newAdditionalInfo.Date = new DateTime(response.CommunicationData[20] + 1900, response.CommunicationData[19], response.CommunicationData[18]);
            });

            command = 17;
            request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, 
                    PackedString.GetBytes(PackedString.GetTemplateString(additionalDeviceInfo.Note, 32))),
            };

            isOk &= SendRequestAndProcessResponse(request, response =>
            {
                // Unlike the read path, the whole command 17 payload is decoded as the note, with
                // no length limit.
                newAdditionalInfo.Note = PackedString.GetString(response.CommunicationData);
            });

            if (!isOk)
            {
                return new WriteAdditionalDeviceInfoResponseMessage(false);
            }

            return new WriteAdditionalDeviceInfoResponseMessage(true)
            {
                NewAdditionalDeviceInfo = newAdditionalInfo,
            };
        }


        /// <summary>
        /// Collects one Measure from three commands: 1 gives the unit code at byte 0 and PV at
        /// bytes 1–4; 2 gives the source value at 0 and percent at 4; 14 gives sensor max at 4 and
        /// min at 8. All three are always sent, and the Measure is attached only if all succeeded.
        /// </summary>
        public ReadMeasureResponseMessage ReadMeasure()
        {
            Measure measure = new Measure();

            byte command = 1;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };

            bool isOk = SendRequestAndProcessResponse(request, response =>
            {
                measure.PVValue = GetFloat(response.CommunicationData, 1, true);
                measure.UnitCode = (UnitCode)response.CommunicationData[0];
            });

            command = 2;
            request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };

            isOk &= SendRequestAndProcessResponse(request, (response) =>
            {
                measure.SourceValue = GetFloat(response.CommunicationData, 0, true);
                measure.Percent = GetFloat(response.CommunicationData, 4, true);
            });

            command = 14;
            request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };
            
            isOk &= SendRequestAndProcessResponse(request, (response) =>
            {
                measure.SensorMax = GetFloat(response.CommunicationData, 4, true);
                measure.SensorMin = GetFloat(response.CommunicationData, 8, true);
            });
            
            if (isOk)
            {
                return new ReadMeasureResponseMessage(isOk)
                {
                    Measure = measure,
                };
            }

            return new ReadMeasureResponseMessage(isOk);
        }


        /// <summary>
        /// Command 229 request data is one enable byte (1 or 0) followed by the 4 float bytes
        /// reversed into big-endian order; the reply is read as an active flag at byte 0 and the
        /// value at bytes 1–4.
        /// </summary>
        public SetPvSimulationValueResponseMessage SetPvSimulationValue(bool enableSimulation, float value)
        {
            PvSimulation pvSimulation = new PvSimulation();

            byte command = 229;

            List<byte> requestData = new List<byte>()
            {
                enableSimulation ? (byte)1 : (byte)0,
            };

            requestData.AddRange(BitConverter.GetBytes(value).Reverse());

            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, 
                    requestData.ToArray()),
            };

            bool isOk = SendRequestAndProcessResponse(request, response =>
            {
                pvSimulation.SimulationActive = response.CommunicationData[0] == 1;
                pvSimulation.PvValueInput.Value = GetFloat(response.CommunicationData, 1, true);
            });
            if (isOk)
            {
                return new SetPvSimulationValueResponseMessage(isOk)
                {
                    PvSimulation = pvSimulation,
                };
            }

            return new SetPvSimulationValueResponseMessage(isOk);
        }


        /// <summary>
        /// Sends command 40 with the current as a big-endian float; success depends only on the
        /// transport and status checks, since there is no payload to decode.
        /// </summary>
        public SetCurrentLoopValueResponseMessage SetCurrentLoopValue(float currentLoopValue)
        {
            byte command = 40;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, 
                    BitConverter.GetBytes(currentLoopValue).Reverse().ToArray()),
            };

            bool isOk = SendRequestAndProcessResponse(request, null);

            if (!isOk)
            {
                return new SetCurrentLoopValueResponseMessage(false);
            }

            return new SetCurrentLoopValueResponseMessage(true);
        }


        /// <summary>
        /// Sends the password as 4 big-endian bytes with command 213. Reply byte 0 equal to 1 means
        /// protection is on; any value other than 0 or 1 leaves it reported as off.
        /// </summary>
        public WritePasswordResponseMessage WritePassword(uint password)
        {
            bool isWriteProtectionEnabled = false;

            byte command = 213;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command,
                    BitConverter.GetBytes(password).Reverse().ToArray()),
            };

            bool isOk = SendRequestAndProcessResponse(request, response =>
            {
                if (response.CommunicationData[0] == 0)
                {
                    isWriteProtectionEnabled = false;
                }
                else if (response.CommunicationData[0] == 1)
                {
                    isWriteProtectionEnabled = true;
                }
            });

            if (!isOk)
            {
                return new WritePasswordResponseMessage(false);
            }

            return new WritePasswordResponseMessage(true)
            {
                IsWriteProtectionEnabled = isWriteProtectionEnabled,
            };
        }


        /// <summary>
        /// Command 15 carries the write-protection flag at byte 15; values other than 0 or 1 are
        /// reported as off.
        /// </summary>
        public ReadWriteProtectionStatusResponseMessage ReadWriteProtectionStatus()
        {
            bool isWriteProtectionEnabled = false;

            byte command = 15;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };

            bool isOk = SendRequestAndProcessResponse(request, response =>
            {
                if (response.CommunicationData[15] == 0)
                {
                    isWriteProtectionEnabled = false;
                }
                else if (response.CommunicationData[15] == 1)
                {
                    isWriteProtectionEnabled = true;
                }
            });

            if (!isOk)
            {
                return new ReadWriteProtectionStatusResponseMessage(false);
            }

            return new ReadWriteProtectionStatusResponseMessage(true)
            {
                IsWriteProtectionEnabled = isWriteProtectionEnabled,
            };
        }
        
        /// <summary>
        /// Command 42 has no request data and no decoding; the result reflects only whether the
        /// command passed its checks.
        /// </summary>
        public RebootDeviceResponseMessage RebootDevice()
        {
            byte command = 42;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };

            bool okResponse = SendRequestAndProcessResponse(request, null);

            return new RebootDeviceResponseMessage(okResponse);
        }
        
        /// <summary>
        /// The returned flag is true only when the command passed all checks and the device
        /// answered with an empty data field. Any failure, or a non-empty reply, reports the reset
        /// as incomplete.
        /// </summary>
        public ResetDeviceToFactoryResponseMessage ResetDeviceToFactory()
        {
            bool isResetComplete = false;

            byte command = 206;
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, null),
            };

            bool okResponse = SendRequestAndProcessResponse(request, response =>
            {
                if (response.CommunicationData.Length == 0)
                {
                    isResetComplete = true;
                }
            });

            return new ResetDeviceToFactoryResponseMessage(isResetComplete);
        }
        
        /// <summary>
        /// Command 48 is sent with 9 zero request bytes. From the reply, bytes 0 and 1 are used as
        /// device-specific status and byte 8 as standardized status; a reply shorter than 9 bytes
        /// fails as a decode error.
        /// </summary>
        public ReadAdditionalDeviceStatusResponseMessage ReadAdditionalDeviceStatus()
        {
            AdditionalDeviceStatus additionalDeviceStatus = null;

            byte command = 48;
            byte[] requestData = new byte[9];
            var request = new HartTransactionRequest(command)
            {
                CommunicationData = Methods.CreateCommunicationData(_preambuleCount, _isPrimaryMaster, _deviceAddressInternal, command, requestData),
            };

            bool okStatus = SendRequestAndProcessResponse(request, response =>
            {
                additionalDeviceStatus = CreateAdditionalDeviceStatus(response.CommunicationData[0], response.CommunicationData[1], response.CommunicationData[8]);
            });

            if (!okStatus)
            {
                return new ReadAdditionalDeviceStatusResponseMessage(false);
            }

            return new ReadAdditionalDeviceStatusResponseMessage(true)
            {
                AdditionalDeviceStatus = additionalDeviceStatus,
            };
        }
    }
}
