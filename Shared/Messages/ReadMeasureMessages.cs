/*
 * Request with no data, and a response with a success flag plus a Measure payload that is assigned
 * after construction and stays null unless set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Shared.ParametersViewModels;

namespace Shared.Messages
{
	[DataContract]
	public class ReadMeasureRequestMessage : DtmRequestMessage
	{
	}

	[DataContract]
	public class ReadMeasureResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    [DataMember]
		public Measure Measure { get; set; }

	    public ReadMeasureResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
