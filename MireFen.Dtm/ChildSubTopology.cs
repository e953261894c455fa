/*
 * Tracks the child DTMs placed under this DTM and answers the frame's topology requests for them.
 * Adding, removing and validating children each run as an unserialized DtmOperation, so they may
 * overlap; they share the tag list, a separate count and the most recently added tag, and their
 * bodies take one lock before touching the list or count. Setting children addresses runs
 * serialized: it uses the last-added tag to get that child's proxy, sends it one
 * SetDeviceAddressRequestMessage, then clears the tag. Every Begin method returns its operation,
 * which the matching End method takes back.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Frame;
using Shared.Messages;

namespace MireFen.Dtm
{
	public class ChildSubTopology : IChildSubTopology
	{
		public IAsyncResult BeginChildAdded(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState)
		{
			DtmOperation operation = new DtmOperation(
				"ChildSubTopology.ChildAdded",
				delegate (DtmOperationContext op) {

					// The list allows duplicates, so adding the same tag twice stores it twice and
					// raises the count by 2; the tag also becomes the one SetChildrenAddresses
					// targets.
					lock(_channelChildDtmsSyncObject)
					{
						_childDtms.Add(dtmSystemTag);
						_childDtmCount++;
						_childGuid = dtmSystemTag;
					}
				},
				callback,
				asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.UnSerialized);
			return operation;
		}

		public void EndChildAdded(IAsyncResult asyncResult)
		{
			DtmOperation.End(asyncResult);
		}

		public IAsyncResult BeginChildRemoved(string channelId, Guid dtmSystemTag, AsyncCallback callback, object asyncState)
		{
			DtmOperation operation = new DtmOperation(
				"ChildSubTopology.ChildRemoved",
				delegate (DtmOperationContext op)
				{
					lock (_channelChildDtmsSyncObject)
					{
						// Fails only when the count is zero; the tag itself is not looked up here,
						// and List.Remove drops only its first occurrence.
						if (_childDtmCount == 0)
						{
							throw new FdtOperationFailedException("Failed to remove a child DTM. No child DTMs is available.");
						}

						_childDtms.Remove(dtmSystemTag);
						_childDtmCount--;
					}
				},
				callback,
				asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.UnSerialized);
			return operation;
		}

		public void EndChildRemoved(IAsyncResult asyncResult)
		{
			DtmOperation.End(asyncResult);
		}

		public IAsyncResult BeginChildRepositioned(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState)
		{
			DtmOperation operation = new DtmOperation(
				"ChildSubTopology.ChildRepositioned",
				delegate (DtmOperationContext op) {
				},
				callback,
				asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.UnSerialized);
			return operation;
		}

		/// <inheritdoc />
		public void EndChildRepositioned(IAsyncResult asyncResult)
		{
			DtmOperation.End(asyncResult);
		}


		/// <summary>
		/// The address list comes back unchanged; the work is one message to the last child added,
		/// after which the stored tag is reset to Guid.Empty.
		/// </summary>
		public IAsyncResult BeginSetChildrenAddresses(string channelId, FdtList<DeviceAddressInfo> addressList, SetDeviceAddressMethod setAddressMode, ProgressCallback progress, AsyncCallback callback, object asyncState)
		{		
				DtmOperation<FdtList<DeviceAddressInfo>> operation = new DtmOperation<FdtList<DeviceAddressInfo>>(
				"SetChildrenAddresses",
				delegate (DtmOperationContext context)
				{
					var getDtmResult = _dtmComponent.FrameApplication.Topology.BeginGetDtm(_childGuid, null, null);
					IDtmProxy dtmProxy = _dtmComponent.FrameApplication.Topology.EndGetDtm(getDtmResult);
					FdtList<DtmRequestMessage> messages = new FdtList<DtmRequestMessage> { new SetDeviceAddressRequestMessage() };
					try
					{
						var asyncResult = dtmProxy.DtmMessaging.BeginSendMessages(messages, null, null, null);
						dtmProxy.DtmMessaging.EndSendMessages(asyncResult);
					}
					finally
					{
						// The proxy is disposed even when sending fails; in that case _childGuid
						// keeps its value, since the reset comes after the try block.
						dtmProxy.Dispose();
					}
					_childGuid = new Guid();
					return addressList;
				},
				callback,
				asyncState);
			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Serialized);
			return operation;
		}

		public FdtList<DeviceAddressInfo> EndSetChildrenAddresses(IAsyncResult asyncResult)
		{
			return DtmOperation<FdtList<DeviceAddressInfo>>.End(asyncResult);
		}

		public IAsyncResult BeginValidateAddChild(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor,
			AsyncCallback callback, object asyncState)
		{
			DtmOperation<bool> operation = new DtmOperation<bool>("ChildSubTopology.ValidateAddChild",
				delegate (DtmOperationContext op)
				{
					lock (_channelChildDtmsSyncObject)
					{
						// A count of 64 still passes and allows a 65th child; only a count of 65
						// or more is refused.
						if (_childDtmCount > 64)
						{
							return false;
						}
					}
					return true;
				},
				callback,
				asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.UnSerialized);

			return operation;
		}

		public bool EndValidateAddChild(IAsyncResult asyncResult)
		{
			return DtmOperation<bool>.End(asyncResult);
		}

		public IAsyncResult BeginValidateRemoveChild(string channelId, Guid dtmSystemTag, AsyncCallback callback,
			object asyncState)
		{
			DtmOperation<bool> operation = new DtmOperation<bool>("ChildSubTopology.ValidateRemoveChild",
				delegate (DtmOperationContext op)
				{
					lock (_channelChildDtmsSyncObject)
					{
						// An unknown tag fails the operation with FdtConfigurationErrorException
						// instead of returning false, so this validation never yields false.
						if (!_childDtms.Contains(dtmSystemTag))
						{
							throw new FdtConfigurationErrorException();
						}
						return true;
					}
				},
				callback,
				asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.UnSerialized);
			return operation;
		}

		public bool EndValidateRemoveChild(IAsyncResult asyncResult)
		{
			return DtmOperation<bool>.End(asyncResult);
		}


		public IAsyncResult BeginValidateRepositionChild(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor,
			AsyncCallback callback,
			object asyncState)
		{
			DtmOperation<bool> operation = new DtmOperation<bool>(
				"ChildSubTopology.ChildRepositioned",
				delegate (DtmOperationContext op)
				{
					// Repositioning is always allowed, and BeginChildRepositioned changes nothing,
					// so the order of children is not tracked.
					return true;
				},
				callback,
				asyncState);

			_dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.UnSerialized);
			return operation;
		}

		public bool EndValidateRepositionChild(IAsyncResult asyncResult)
		{
			return DtmOperation<bool>.End(asyncResult);
		}

		private readonly IDtmComponent _dtmComponent;
		/// <summary>
		/// Changed only inside the lock, together with _childDtms.
		/// </summary>
		private int _childDtmCount ;
		/// <summary>
		/// Tag of the most recently added child, the one SetChildrenAddresses addresses; Guid.Empty
		/// until a child is added, and again after that call.
		/// </summary>
		private Guid _childGuid;

		/// <summary>
		/// Guards _childDtms and _childDtmCount, because the add, remove and validate operations
		/// run unserialized and may execute at the same time.
		/// </summary>
		private readonly object _channelChildDtmsSyncObject = new object();
		private readonly List<Guid> _childDtms = new List<Guid>();

		public ChildSubTopology(IDtmComponent dtmComponent)
		{
			_dtmComponent = dtmComponent ?? throw new ArgumentNullException(nameof(dtmComponent));
		}
	}
}
