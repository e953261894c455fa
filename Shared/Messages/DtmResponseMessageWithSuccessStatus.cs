/*
 * Abstract base for responses that report success. Derived constructors pass the flag through, and
 * its setter is private to this class.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public abstract class DtmResponseMessageWithSuccessStatus : DtmResponseMessage
	{
	    [DataMember]
	    public bool IsSuccessful { get; private set; }

	    protected DtmResponseMessageWithSuccessStatus(bool isSuccessful)
	    {
	        IsSuccessful = isSuccessful;
	    }
	}
}
