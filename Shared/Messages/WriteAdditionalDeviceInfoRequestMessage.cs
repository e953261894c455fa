/*
 * Request carrying the AdditionalDeviceInfo to write. The constructor throws ArgumentNullException
 * on null, and it stores the reference as given, so later edits to that object show in the
 * message.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Shared.ParametersViewModels;

namespace Shared.Messages
{
	[DataContract]
	public class WriteAdditionalDeviceInfoRequestMessage : DtmRequestMessage
	{
	    [DataMember]
		public AdditionalDeviceInfo AdditionalDeviceInfo { get; private set; }

	    public WriteAdditionalDeviceInfoRequestMessage(AdditionalDeviceInfo additionalDeviceInfo)
	    {
	        if (additionalDeviceInfo == null)
	        {
	            throw new ArgumentNullException("additionalDeviceInfo");
	        }

	        AdditionalDeviceInfo = additionalDeviceInfo;
	    }
	}
}
