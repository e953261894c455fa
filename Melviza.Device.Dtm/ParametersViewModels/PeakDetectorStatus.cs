/*
 * Min and max readings for PV and SV, kept separately for the factory and user scopes, which gives
 * eight floats; nothing checks that min is at most max.
 */
namespace Melviza.Device.Dtm.ParametersViewModels
{
    public class PeakDetectorStatus
    {
        public float PvFactoryMin { get; set; }
        public float PvFactoryMax { get; set; }
        public float PvUserMin { get; set; }
        public float PvUserMax { get; set; }
        public float SvFactoryMin { get; set; }
        public float SvFactoryMax { get; set; }
        public float SvUserMin { get; set; }
        public float SvUserMax { get; set; }
    }
}
