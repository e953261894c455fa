/*
 * Carries a pair of lower and upper range values to write. The constructor requires the minimum to
 * be strictly below the maximum.
 */
namespace Melviza.Device.Dtm.Messages
{
    using Fdt.Dtm;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteRangeForcelyRequestMessage : DtmRequestMessage
    {
        [DataMember]
        public float MinValue { get; private set; }
        [DataMember]
        public float MaxValue { get; private set; }

        public WriteRangeForcelyRequestMessage(float minValue, float maxValue)
        {
            // Equal bounds are rejected as well. For example, (4, 4) and (10, 0) throw
            // ArgumentException, while (0, 10) is accepted.
            if (minValue >= maxValue)
            {
                throw new ArgumentException();
            }
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }
    }
}
