/*
 * Request and response pair for reading additional device info. The success flag is set at
 * construction, while the AdditionalDeviceInfo payload has a public setter and stays null unless
 * assigned.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Shared.ParametersViewModels;

namespace Shared.Messages
{
	[DataContract]
	public class ReadAdditionalDeviceInfoRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class ReadAdditionalDeviceInfoResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    [DataMember]
	    public AdditionalDeviceInfo AdditionalDeviceInfo { get; set; }

        public ReadAdditionalDeviceInfoResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
