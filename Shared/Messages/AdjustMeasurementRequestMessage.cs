/*
 * Request message carrying an adjustment type together with the Raw and Etalon float values; all
 * three are set once in the constructor and serialized as data members.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Shared.Enums;

namespace Shared.Messages
{
	[DataContract]
	public class AdjustMeasurementRequestMessage : DtmRequestMessage
	{
	    [DataMember]
	    public MeasurementsAdjustmentType AdjustmentType { get; private set; }

	    [DataMember]
	    public float Raw { get; private set; }

	    [DataMember]
	    public float Etalon { get; private set; }

	    public AdjustMeasurementRequestMessage(MeasurementsAdjustmentType adjustmentType, float raw, float etalon)
	    {
	        AdjustmentType = adjustmentType;
	        Raw = raw;
	        Etalon = etalon;
	    }
	}
}
