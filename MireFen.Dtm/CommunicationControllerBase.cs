/*
 * Drives a serial link to the device. StartCommunication opens the port and connects the parent
 * channel inside an exclusive DTM operation. Send exchanges one request and reply over that port.
 * BeginStopCommunication and EndStopCommunication disconnect and close it. The port and
 * IsConnected are shared between these paths, and ComPortName and ConnectionTimeoutInSeconds are
 * set from outside, so Send works only between a successful connect and the disconnect.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Shared.Messages;

namespace MireFen.Dtm
{
    /// <summary>
    /// Контроллер для управления коммуникациями с устройством.<br/>
    /// Этот класс рекомендуется для неизменения.
    /// </summary>
    public sealed class CommunicationControllerBase : ICommunicationController
    {
        private readonly IDtmComponent _dtmComponent;
        /// <summary>
        /// Created by the Connect operation and set back to null when connecting fails or on
        /// disconnect.
        /// </summary>
        private SerialPort _port;

        public string ComPortName { get; set; }
        /// <summary>
        /// Send waits this value times 100 ms per attempt, so its ten attempts add up to this many
        /// seconds.
        /// </summary>
        public int ConnectionTimeoutInSeconds { get; set; }

        public bool IsConnected { get; private set; }

        public CommunicationControllerBase(IDtmComponent dtmComponent)
        {
            _dtmComponent = dtmComponent ?? throw new ArgumentNullException(nameof(dtmComponent));
        }

        public byte[] Send(byte[] bytes)
        {
            var buffer = new byte[256];

            //Чистим порт передачи от предыдущей посылки.
            if (_port.BytesToRead > 0)
            {
                _port.Read(buffer, 0, _port.BytesToRead);
                Array.Clear(buffer, 0, buffer.Length);
            }

            // RTS is held high for the whole write and dropped before the reply is awaited.
            _port.RtsEnable = true;

            _port.Write(bytes, 0, bytes.Length);
            _dtmComponent.Logger.LogWarning(this, "Request: " + BitConverter.ToString(bytes) + ".");

            // At 1200 baud with odd parity and the default 8 data bits and 1 stop bit, a byte
            // takes 11 bits, about 9.2 ms. So 10 ms per byte plus 50 ms keeps RTS up until the
            // data has left; a 5-byte request waits 100 ms.
            Thread.Sleep(bytes.Length * 10 + 50);
            _port.RtsEnable = false;

            // Wait per attempt in milliseconds: a value of 3 gives 300 ms, and ten empty attempts
            // give about 3 s before null is returned; 0 makes every attempt poll at once.
            var requestTimeout = ConnectionTimeoutInSeconds * 100;
            var receivedBytesCount = 0;
            var attemptCounter = 0;
            do
            {
                Thread.Sleep(requestTimeout);
                // Keeps reading while bytes arrive, pausing 100 ms between reads so a reply that
                // trickles in is collected whole; the first 100 ms with nothing pending ends the
                // reply.
                while (_port.BytesToRead > 0)
                {
                    receivedBytesCount += _port.Read(buffer, receivedBytesCount, _port.BytesToRead);
                    Thread.Sleep(100);
                }

                if (receivedBytesCount > 0)
                {
                    break;
                }

                attemptCounter++;
            } while (attemptCounter < 10);

            // No reply at all is reported as null rather than an empty array.
            if (receivedBytesCount == 0)
            {
                return null;
            }

            var resultBytes = buffer.Take(receivedBytesCount).ToArray();
            _dtmComponent.Logger.LogWarning(this, "Response: " + BitConverter.ToString(resultBytes) + ".");

            return resultBytes;
        }

        void ICommunicationController.StartCommunication(ConnectMode onlineConnectMode, DeviceTypeCheckMode deviceTypeCheckMode)
        {
            var connectOperation = new DtmOperation("Connect", context =>
            {
                // Without a port name the operation ends after a message box, leaving IsConnected
                // false.
                if (string.IsNullOrEmpty(ComPortName))
                {
                    _dtmComponent.FrameApplication.FrameUi.ShowMessageBox("COM порт не выбран. Выберите другой COM порт.", "Ошибка", System.Windows.MessageBoxButton.OK);
                    return;
                }

                //Open SerialPort
                _port = new SerialPort
                {
                    PortName = ComPortName,
                    BaudRate = 1200,
                    Parity = Parity.Odd,
                };

                try
                {
                    _port.Open();
                }
                catch (Exception)
                {
                    // If opening throws, the user is told and the operation ends without touching
                    // the parent channel.
                    _dtmComponent.FrameApplication.FrameUi.ShowMessageBox("Не удалось открыть COM порт.", "Ошибка", System.Windows.MessageBoxButton.OK);
                    return;
                }

                //Send Connect
                var connectAsyncResult = _dtmComponent.ParentCommunicationChannel.Communication.BeginConnect(null, abortMessage => { }, null, null, null);
                // EndConnect waits for the parent channel to connect. Only after that is
                // IsConnected set and the user interface told; if it fails, the port is closed.
                try
                {
                    _dtmComponent.ParentCommunicationChannel.Communication.EndConnect(connectAsyncResult);
                }
                catch
                {
                    _port.Close();
                    _port = null;
                    throw;
                }
                IsConnected = true;
                _dtmComponent.Functions.SendUiFunctionEvent(new UpdateConnectionStatusMessage(true));
            });

            _dtmComponent.DtmOperation.Start(connectOperation, DtmOperationExecutionType.Exclusive);
        }

        public IAsyncResult BeginStopCommunication(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            var disconnectOperation = new DtmOperation("Disconnect", context =>
            {
                // Stopping when not connected changes nothing, so a repeated stop is harmless.
                if (!IsConnected)
                {
                    return;
                }

                //Send Disconnect
                var disconnectAsyncResult = _dtmComponent.ParentCommunicationChannel.Communication.BeginDisconnect(null, null, null, null);
                // A failed parent disconnect is swallowed so the port is still closed and
                // IsConnected still reset.
                try
                {
                    _dtmComponent.ParentCommunicationChannel.Communication.EndDisconnect(disconnectAsyncResult);
                }
                catch
                {
                    // ignored
                }

                //Close SerialPort
                if (_port != null && _port.IsOpen)
                {
                    _port.Close();
                    _port = null;
                }

                IsConnected = false;
                _dtmComponent.Functions.SendUiFunctionEvent(new UpdateConnectionStatusMessage(false));
            }, callback);

            _dtmComponent.DtmOperation.Start(disconnectOperation, DtmOperationExecutionType.Exclusive);
            // The operation itself is the IAsyncResult that EndStopCommunication passes to
            // DtmOperation.End.
            return disconnectOperation;
        }

        public void EndStopCommunication(IAsyncResult asyncResult)
        {
            DtmOperation.End(asyncResult);
        }
    }
}
