/*
 * Holds the simulation on/off flag and a FloatInput for the simulated value, which is created in
 * the constructor, with no change notification.
 */
using System.Diagnostics.CodeAnalysis;

namespace Shared.ParametersViewModels
{
public class PvSimulation
    {
        #region Properties

        public bool SimulationActive { get; set; }

        public FloatInput PvValueInput { get; set; }

        #endregion

        public PvSimulation()
        {
            PvValueInput = new FloatInput();
        }
    }
}
