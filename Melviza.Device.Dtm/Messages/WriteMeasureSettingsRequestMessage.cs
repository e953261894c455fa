/*
 * Carries the measure settings to write. The private setter leaves the constructor as the only
 * place that assigns them in code.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Melviza.Device.Dtm.ParametersViewModels;
    using Fdt.Dtm;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteMeasureSettingsRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public MelvizaMeasureSettings MeasureSettings { get; private set; }

        public WriteMeasureSettingsRequestMessage(MelvizaMeasureSettings measureSettings)
        {
            // Null is rejected here. DataContractSerializer creates instances without running
            // constructors, so the check applies only to instances built in code.
            this.MeasureSettings = measureSettings ?? throw new ArgumentNullException(nameof(measureSettings));
        }
    }
}
