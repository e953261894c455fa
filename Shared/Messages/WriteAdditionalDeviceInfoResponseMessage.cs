/*
 * Response with a success flag and NewAdditionalDeviceInfo, which is assigned after construction
 * and stays null unless set.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Shared.ParametersViewModels;

namespace Shared.Messages
{
	[DataContract]
	public class WriteAdditionalDeviceInfoResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    [DataMember]
		public AdditionalDeviceInfo NewAdditionalDeviceInfo { get; set; }

	    public WriteAdditionalDeviceInfoResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
