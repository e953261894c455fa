/*
 * Event message carrying a DeviceStatus object. The constructor rejects null, so an instance built
 * through it always has a non-null DeviceStatus.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Shared.ParametersViewModels;

namespace Shared.Messages
{
	[DataContract]
	public class UpdateDeviceStatusMessage : DtmEventMessage
	{
	    [DataMember]
	    public DeviceStatus DeviceStatus { get; private set; }

	    public UpdateDeviceStatusMessage(DeviceStatus deviceStatus)
	    {
	        if (deviceStatus == null)
	        {
	            throw new ArgumentNullException("deviceStatus");
	        }

	        DeviceStatus = deviceStatus;
	    }
	}
}
