/*
 * Request and response pair for reading the extended status. The success flag is set at
 * construction, while the AdditionalDeviceStatus payload is assigned afterwards and stays null
 * unless set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Shared.ParametersViewModels;

namespace Shared.Messages
{
	[DataContract]
	public class ReadAdditionalDeviceStatusRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class ReadAdditionalDeviceStatusResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    [DataMember]
	    public AdditionalDeviceStatus AdditionalDeviceStatus { get; set; }

        public ReadAdditionalDeviceStatusResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
