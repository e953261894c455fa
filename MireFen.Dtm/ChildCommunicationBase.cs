/*
 * Serves as the HART communication channel that a child DTM uses through IChildCommunication:
 * connect and disconnect answer at once, and communication requests are sent as raw frames through
 * the device model's communication controller. Each Begin method wraps its work in a DtmOperation
 * started in serialized mode and returns that operation, which the matching End or Cancel method
 * takes back as its IAsyncResult. A transaction batch flows from BeginCommunicationRequest to
 * ProcessCommunicationRequest, then through a nested operation per request into SendHartRequest
 * with its retries, and on to TryParseResponse, whose helpers share one index that advances
 * through the reply bytes. CommunicationRetriesNumber and MasterType are read when an operation
 * runs, not when it is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fdt;
using Fdt.Communication;
using Fdt.Communication.Hart;
using Fdt.Datatypes.Hart;
using Fdt.Datatypes.Hart.BASIC;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Network.Hart;
using MireFen.Dtm.Enums;
using Shared;

namespace MireFen.Dtm
{
	public class ChildCommunicationBase : IChildCommunication
	{
		private readonly IDtmComponent _dtmComponent;
		/// <summary>
		/// Must be a CommunicationControllerBase: the constructor casts to it, so a controller of
		/// another type fails with InvalidCastException and a null one with ArgumentException.
		/// </summary>
		private readonly CommunicationControllerBase _communicationController;

		/// <summary>
		/// Bounds the total number of send attempts in SendHartRequest, not the extra ones: 3 gives
		/// at most three sends, and 0 or a negative value still gives one, because the loop tests
		/// it only after an attempt.
		/// </summary>
		public int CommunicationRetriesNumber { get; set; }

		/// <summary>
		/// Read when a connect operation runs; Primary sets the primary-master flag in the connect
		/// response.
		/// </summary>
		public MasterType MasterType { get; set; }

		public ChildCommunicationBase(DeviceModel deviceModel)
		{
			if (deviceModel == null)
				throw new ArgumentNullException(nameof(deviceModel));

			_dtmComponent = deviceModel.DtmComponent ?? throw new ArgumentException(nameof(deviceModel));
			_communicationController = (CommunicationControllerBase)deviceModel.CommunicationController ??
									   throw new ArgumentException(nameof(deviceModel));
		}

		/// <inheritdoc />
		public IAsyncResult BeginConnect(string channelId, ConnectRequest request, ProgressCallback progress, AbortCallback abortCallback, AsyncCallback callback, object asyncState)
		{
			DtmOperation<ConnectResponse> operation = new DtmOperation<ConnectResponse>(
				"ChildCommunicationBase.Connect",
				delegate (DtmOperationContext context)
				{
					// Connect succeeds only while the controller reports a connection; otherwise
					// the operation fails with FdtConnectRefusedException.
					if (!_communicationController.IsConnected)
					{
						throw new FdtConnectRefusedException();
					}
					// Each connect gets a fresh communication reference, which callers then pass
					// to BeginCommunicationRequest, where Guid.Empty is rejected; the device
					// address is short address 0.
					return new HartConnectResponse(
						Guid.NewGuid(),5,MasterType== MasterType.Primary, new HartDeviceAddress(0, "shortTag", "longTag"));
				},
				callback,
				asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Serialized);
			return operation;
		}

		/// <inheritdoc />
		public void CancelConnect(IAsyncResult asyncResult)
		{
			DtmOperation.Cancel(asyncResult);
		}

		/// <inheritdoc />
		public ConnectResponse EndConnect(IAsyncResult asyncResult)
		{
			return DtmOperation<ConnectResponse>.End(asyncResult);
		}

		/// <inheritdoc />
		public IAsyncResult BeginCommunicationRequest(string channelId, FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState)
		{		
				// A manual operation finishes only when its body calls SetResult, SetCancelled or
				// SetException; ProcessCommunicationRequest sets the result on success, and the
				// catches below cover cancellation and failure.
				ManualDtmOperation<FdtList<TransactionResponse>> operation = new ManualDtmOperation<FdtList<TransactionResponse>>(
				"ChildCommunicationBase.CommunicationRequest",
				delegate (ManualDtmOperation<FdtList<TransactionResponse>> currentOperation, DtmOperationCancellationToken cancellationToken)
				{
					// Arguments are checked inside the operation body, so Begin itself does not
					// throw for bad arguments.
					if (string.IsNullOrEmpty(channelId))
					{
						throw new FdtOperationFailedException("The 'channelId' is an empty string.");
					}

					if (communicationReference == Guid.Empty)
					{
						throw new FdtOperationFailedException("The 'communicationReference' is an empty Guid.");
					}
					if (requests == null)
					{
						throw new FdtOperationFailedException("The 'requests' is a null reference.");
					}
					if (!requests.Any())
					{
						throw new FdtOperationFailedException("The 'requests' is an empty list.");
					}
					try
					{
						ProcessCommunicationRequest(requests, communicationReference, currentOperation, cancellationToken);
					}
					catch (FdtOperationCancelledException ce)
					{
						currentOperation.SetCancelled(ce.Message);
					}
					catch (Exception ex)
					{
						currentOperation.SetException(ex);
					}
				},
				callback,
				asyncState);
				
			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Serialized);
			
			return operation;
		}

		/// <inheritdoc />
		public void CancelCommunicationRequest(IAsyncResult asyncResult)
		{
			DtmOperation.Cancel(asyncResult);
		}

		/// <inheritdoc />
		public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult)
		{
			return DtmOperation<FdtList<TransactionResponse>>.End(asyncResult);
		}

		/// <inheritdoc />
		public IAsyncResult BeginDisconnect(string channelId, DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState)
		{
			DtmOperation<DisconnectResponse> operation = new DtmOperation<DisconnectResponse>(
				"ChildCommunicationBase.Disconnect",
				delegate (DtmOperationContext context)
				{
					// Disconnect only echoes the request's communication reference back; the
					// controller is not touched.
					return new HartDisconnectResponse(request.CommunicationReference);
				},
				callback,
				asyncState);
			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Serialized);
			return operation;
		}

		/// <inheritdoc />
		public DisconnectResponse EndDisconnect(IAsyncResult asyncResult)
		{
			return DtmOperation<DisconnectResponse>.End(asyncResult);
		}

		/// <summary>
		/// Runs the batch in order and builds one response per request; the result is set only
		/// after the whole list succeeds, so a failure or cancellation midway discards the
		/// responses already gathered.
		/// </summary>
		private void ProcessCommunicationRequest(FdtList<TransactionRequest> requests, Guid communicationReference, ManualDtmOperation<FdtList<TransactionResponse>> operation, DtmOperationCancellationToken operationCancellationToken)
		{
			FdtList<TransactionResponse> fdtTransactionResponses = new FdtList<TransactionResponse>();
			foreach (TransactionRequest transactionRequest in requests)
			{
				if (transactionRequest is HartTransactionRequest hartTransactionRequest)
				{
					// Cancellation is checked before each request, so it takes effect between
					// transactions and never interrupts a send already under way.
					operationCancellationToken.ThrowIfCancellationRequested();
					HartTransactionResponse hartTransactionResponse = ProcessHartTransactionRequest(hartTransactionRequest);
					// Every response carries the batch's communication reference, whatever the
					// device returned.
					hartTransactionResponse.CommunicationReference = communicationReference;
					fdtTransactionResponses.Add(hartTransactionResponse);

					// Pauses 100 ms after each transaction, so a batch of 3 requests spends at
					// least 300 ms sleeping.
					Thread.Sleep(100);
				}
				else
				{
					// One non-HART request fails the whole batch, including requests before it
					// that were already sent.
					throw new FdtOperationFailedException("Received TransactionRequest is expected to be HartTransactionRequest only.");
				}
			}

			operation.SetResult(fdtTransactionResponses);
		}

		/// <summary>
		/// Runs the send as its own serialized operation and blocks on End until it completes, so
		/// the calling thread waits for each transaction in turn.
		/// </summary>
		private HartTransactionResponse ProcessHartTransactionRequest(HartTransactionRequest request)
		{
			DtmOperation<HartTransactionResponse> operation = new DtmOperation<HartTransactionResponse>(
				"ProcessHartTransactionRequest", 
				delegate (DtmOperationContext context)
				{
					return SendHartRequest(request);
				});

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Serialized);
			return DtmOperation<HartTransactionResponse>.End(operation);
		}

		/// <summary>
		/// Retries on no reply, an unparseable reply or a reply for another command; a matching
		/// reply returns at once, and when attempts run out the error response of the last failed
		/// attempt is returned. With CommunicationRetriesNumber 2, no reply followed by a
		/// mismatched command returns the command-mismatch error.
		/// </summary>
		private HartTransactionResponse SendHartRequest(HartTransactionRequest request)
		{
			int retryCount = 0;
			HartTransactionResponse resp = null;
			do
			{
				byte[] bytes = _communicationController.Send(request.CommunicationData);

				// A null reply counts as no response; the error response carries an empty status.
				if (bytes == null)
				{
					HartTransactionResponse errorResponse = new HartTransactionResponse();
					errorResponse.Status = new HartStatus();
					errorResponse.ErrorInformation = new CommunicationError()
					{
						Error = CommunicationErrors.Error9_NoResponse,
						DtmSystemGuiLabel = _dtmComponent.RuntimeInformation.DtmSystemGuiLabel,
						ErrorDescriptor = "Нет ответа от устройства."
					};

					resp = errorResponse;
					retryCount++;
					// In a do-while, continue jumps to the loop condition, so this attempt still
					// counts against the limit.
					continue;
				}

				HartTransactionResponse hartTransactionResponse;
				if (!TryParseResponse(bytes, out hartTransactionResponse))
				{
					HartTransactionResponse errorResponse = new HartTransactionResponse();
					// The raw reply is kept in CommunicationData, unlike the other two error
					// responses.
					errorResponse.CommunicationData = bytes;
					errorResponse.Status = new HartStatus();
					errorResponse.ErrorInformation = new CommunicationError()
					{
						Error = CommunicationErrors.Error8_InvalidResponse,
						DtmSystemGuiLabel = _dtmComponent.RuntimeInformation.DtmSystemGuiLabel,
						ErrorDescriptor = "Не удалось разобрать ответ от устройства."
					};

					resp = errorResponse;
					retryCount++;
					continue;
				}

				// Only the command number is compared; the address in the reply is not checked.
				if (hartTransactionResponse.CommandNumber == request.CommandNumber)
				{
					return hartTransactionResponse;
				}

				{
					HartTransactionResponse errorResponse = new HartTransactionResponse();
					errorResponse.Status = new HartStatus();
					errorResponse.ErrorInformation = new CommunicationError()
					{
						Error = CommunicationErrors.Error8_InvalidResponse,
						DtmSystemGuiLabel = _dtmComponent.RuntimeInformation.DtmSystemGuiLabel,
						ErrorDescriptor = "Номер команды ответа не совпадал с номером команды запроса."
					};
					resp = errorResponse;
					retryCount++;
				}
			} while (retryCount < CommunicationRetriesNumber);
			
			return resp;
		}

		/// <summary>
		/// Parses one reply frame laid out as start byte, address of one or five bytes, command,
		/// data count, data, then a checksum byte over everything before it. Any read past the end
		/// of the array, as with a truncated frame or an empty array, raises
		/// IndexOutOfRangeException, which the catch turns into a false result.
		/// </summary>
		private bool TryParseResponse(byte[] bytes, out HartTransactionResponse response)
		{
			try
			{
				int i = 0;
				if (!FindStartType(bytes, ref i))
				{
					response = null;
					return false;
				}

				byte startType = bytes[i];
				++i;
				HartDeviceAddress address = CreateHartDeviceAddress(bytes, ref i, startType);
				byte command = bytes[i];
				++i;
				byte dataCount = bytes[i];
				++i;
				List<byte> data = CollectData(bytes, ref i, dataCount);
				byte receivedCrc = bytes[i];
				// The frame is rebuilt from the parsed fields, and it must match the received
				// bytes from the start byte through the data for the checksum to agree.
				List<byte> frame = CollectFrameBytes(startType, address, command, dataCount, data);
				byte calculatedCrc = Methods.GetCrc(frame.ToArray());
				if (receivedCrc != calculatedCrc)
				{
					response = null;
					return false;
				}

				// CreateHartStatus reads data[0] and data[1]. A zero data count leaves data null,
				// so a reply without both status bytes fails the parse.
				if (data == null || data.Count < 2)
				{
					response = null;
					return false;
				}
				HartStatus status = CreateHartStatus(data);
				// Data bytes 0 and 1 are the status and the rest becomes the payload: for data
				// [0x00, 0x40, 0x12, 0x34] the device status is 0x40 and CommunicationData is
				// [0x12, 0x34].
				response = new HartTransactionResponse()
				{
					CommandNumber = command,
					BurstFrame = false,
					Status = status,
					CommunicationData = data.Skip(2).ToArray()
				};
				return true;
			}
			catch (IndexOutOfRangeException)
			{
				response = null;
				return false;
			}
		}

		/// <summary>
		/// Moves i forward to the first start byte of 1, 6, 129 or 134, skipping whatever precedes
		/// it; for [0xFF, 0xFF, 0x06, ...] it stops with i at 2. Returns false if no such byte
		/// exists, and an empty array throws on the first read, which the caller catches.
		/// </summary>
		private bool FindStartType(byte[] bytes, ref int i)
		{
			while (bytes[i] != 1 && bytes[i] != 6 && bytes[i] != 129 && bytes[i] != 134)
			{
				++i;
				if (i > bytes.Length - 1)
					return false;
			}
			return true;
		}

		/// <summary>
		/// For the start bytes FindStartType accepts, 1 and 6 give a one-byte short address and 129
		/// and 134 a five-byte long address; i ends just past the address.
		/// </summary>
		private static HartDeviceAddress CreateHartDeviceAddress(byte[] bytes, ref int i, byte startType)
		{
			HartDeviceAddress hartDeviceAddress;
			if (IsFrameShort(startType))
			{
				hartDeviceAddress = new HartDeviceAddress(bytes[i], "shortTag", "longTag");
				++i;
			}
			else
			{
				HartLongAddress longAddress = new HartLongAddress(bytes[i], bytes[i + 1], bytes[i + 2], bytes[i + 3], bytes[i + 4]);
				hartDeviceAddress = new HartDeviceAddress(0, "shortTag", "longTag", HartDeviceAddress.AddressingModeSelection.Long, longAddress);
				i += 5;
			}
			return hartDeviceAddress;
		}

		/// <summary>
		/// Copies dataCount bytes starting at i and advances i past them; a count of zero returns
		/// null rather than an empty list.
		/// </summary>
		private static List<byte> CollectData(byte[] bytes, ref int i, byte dataCount)
		{
			List<byte> data = null;
			if (dataCount > 0)
			{
				data = new List<byte>();
				for (int dataBytesCollected = 0; dataBytesCollected < dataCount; ++dataBytesCollected)
				{
					data.Add(bytes[i]);
					++i;
				}
			}
			return data;
		}

		private static List<byte> CollectFrameBytes(byte startType, HartDeviceAddress address, byte command, byte dataCount, List<byte> data)
		{
			List<byte> frame = new List<byte>
			{
				startType
			};
			if (address.AddressingMode == HartDeviceAddress.AddressingModeSelection.Short)
			{
				frame.Add((byte)address.ShortAddress);
			}
			else
			{
				frame.Add(address.LongAddress.Address1);
				frame.Add(address.LongAddress.Address2);
				frame.Add(address.LongAddress.Address3);
				frame.Add(address.LongAddress.Address4);
				frame.Add(address.LongAddress.Address5);
			}
			frame.Add(command);
			frame.Add(dataCount);
			// A null data list adds nothing, so a zero-count frame ends at the count byte.
			if (data != null)
			{
				frame.AddRange(data);
			}
			return frame;
		}

		/// <summary>
		/// The top bit of the first status byte selects its meaning: 0x82 becomes communication
		/// status 0x82 with command status 0, while 0x05 becomes command status 5 with
		/// communication status 0. The second byte is always the device status.
		/// </summary>
		private static HartStatus CreateHartStatus(List<byte> data)
		{
			HartStatus status = new HartStatus();
			if ((data[0] & 0x80) == 0x80)
			{
				status.CommunicationStatus = data[0] & 0xFF;
				status.CommandStatus = 0;
			}
			else
			{
				status.CommunicationStatus = 0;
				status.CommandStatus = data[0];
			}
			status.DeviceStatus = data[1];
			return status;
		}

		private static bool IsFrameShort(byte startType)
		{
			switch (startType)
			{
				case 2:
					return true;
				case 10:
					return true;
				case 18:
					return true;
				case 26:
					return true;
				case 129:
					return false;
				case 134:
					return false;
				case 146:
					return false;
				case 154:
					return false;
				default:
					return true;
			}
		}
	}
}
