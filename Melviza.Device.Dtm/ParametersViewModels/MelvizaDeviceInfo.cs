/*
 * Property bag of device identity and version data: ID, UID, revision and version bytes, CRCs,
 * HART version, body type and a trims flag. It has no behaviour.
 */
using Shared.Enums;
using Melviza.Device.Dtm.Enums;

namespace Melviza.Device.Dtm.ParametersViewModels
{
    public class MelvizaDeviceInfo
    {
        public DeviceId DeviceId { get; set; }

        public int Uid { get; set; }

        public byte DeviceRevision { get; set; }

        public byte SoftwareVersion { get; set; }

        public byte HardwareVersion { get; set; }

        public ushort SoftwareCrc { get; set; }

        /// <summary>
        /// Unlike SoftwareVersion, which is a byte, the metrologic version is a string.
        /// </summary>
        public string MetrologicSoftwareVersion { get; set; }

        public ushort MetrologicSoftwareCrc { get; set; }

        public byte HartVersion { get; set; }

        public MelvizaBodyType BodyType { get; set; }

        public bool IsThereTrims { get; set; }
    }
}
