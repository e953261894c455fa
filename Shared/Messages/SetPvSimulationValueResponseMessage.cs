/*
 * Response with a success flag and the resulting PvSimulation object, which is assigned after
 * construction and stays null unless set.
 */
using System.Runtime.Serialization;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Shared.ParametersViewModels;

namespace Shared.Messages
{
	[DataContract]
	public class SetPvSimulationValueResponseMessage : DtmResponseMessageWithSuccessStatus
	{
	    [DataMember]
		public PvSimulation PvSimulation { get; set; }

        public SetPvSimulationValueResponseMessage(bool isSuccessful) : base(isSuccessful)
	    {
	    }
	}
}
