/*
 * Request that switches PV simulation on or off and carries the PvValue to simulate; both members
 * are fixed at construction.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;

namespace Shared.Messages
{
	[DataContract]
	public class SetPvSimulationValueRequestMessage : DtmRequestMessage
	{
	    [DataMember]
	    public bool EnableSimulation { get; private set; }

	    [DataMember]
	    public float PvValue { get; private set; }

	    public SetPvSimulationValueRequestMessage(bool enableSimulation, float pvValue)
	    {
	        EnableSimulation = enableSimulation;
	        PvValue = pvValue;
	    }
	}
}
