/*
 * Receives change notifications from child DTMs through IChildDtmEvents. An address change is
 * accepted and ignored: nothing is stored and the call is passed nowhere, so the caller gets
 * nothing back beyond a normal return.
 */
using System;
using Fdt;
using Fdt.Dtm;

namespace MireFen.Dtm
{
	/// <summary>
	/// The class keeps no state, so each call stands on its own, regardless of earlier
	/// notifications or of which child DTM sent them.
	/// </summary>
	public class ChildDtmEvents : IChildDtmEvents
	{
		/// <inheritdoc />
		public void AddressInfoChanged(Guid childDtmSystemTag, Guid protocolId)
		{
		}

		/// <inheritdoc />
		public void DeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void GeneralChildDataChanged(Guid childDtmSystemTag)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void InstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void InstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void NetworkDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems)
		{
			throw new NotImplementedException();
		}

		/// <inheritdoc />
		public void ProcessDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedIOSignalInfos)
		{
			throw new NotImplementedException();
		}
	}
}
