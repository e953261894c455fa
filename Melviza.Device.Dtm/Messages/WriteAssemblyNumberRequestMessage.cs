/*
 * Request to write an assembly number; the constructor accepts 0 through 167772160 inclusive, so
 * 167772161 throws ArgumentOutOfRangeException.
 */
using System;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Melviza.Device.Dtm.Messages
{
    [DataContract]
    public class WriteAssemblyNumberRequestMessage : DtmRequestMessage
    {
        public WriteAssemblyNumberRequestMessage(uint assemblyNumber)
        {
            // This check runs only in the constructor; a data-contract deserializer does not call
            // constructors.
            if (assemblyNumber > 167772160)
                throw new ArgumentOutOfRangeException();

            AssemblyNumber = assemblyNumber;
        }

        [DataMember]
        public uint AssemblyNumber { get; private set; }
    }
}
