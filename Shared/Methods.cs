using System.Collections.Generic;
using System.Linq;
using Fdt.Dtm.Network.Hart;

namespace Shared
{
    /// <summary>
    /// Builds HART request frames. MireFen writes a frame to the port exactly as it is built here.
    /// </summary>
    public static class Methods
    {
        /// <summary>
        /// The frame is the preambles (0xFF), the delimiter (0x02 short frame, 0x82 long frame),
        /// the address, the command, the byte count, the data and the checksum. The address byte
        /// that carries the primary master bit 0x80 holds the polling address in a short frame and
        /// the low six bits of Address1 in a long frame.
        /// </summary>
        public static byte[] CreateCommunicationData(int preambleCount, bool isPrimaryMaster, HartDeviceAddress address, byte command, byte[] data = null)
        {
            data = data ?? new byte[0];
            byte masterBit = isPrimaryMaster ? (byte)0x80 : (byte)0x00;
            var frame = new List<byte>();

            if (address.AddressingMode == HartDeviceAddress.AddressingModeSelection.ShortFrameAddress)
            {
                frame.Add(0x02);
                frame.Add((byte)(masterBit | (address.ShortAddress & 0x3F)));
            }
            else
            {
                frame.Add(0x82);
                frame.Add((byte)(masterBit | (address.LongAddress.Address1 & 0x3F)));
                frame.Add(address.LongAddress.Address2);
                frame.Add(address.LongAddress.Address3);
                frame.Add(address.LongAddress.Address4);
                frame.Add(address.LongAddress.Address5);
            }

            frame.Add(command);
            frame.Add((byte)data.Length);
            frame.AddRange(data);
            frame.Add(GetCrc(frame.ToArray()));

            return Enumerable.Repeat((byte)0xFF, preambleCount).Concat(frame).ToArray();
        }

        /// <summary>
        /// The HART checksum: the XOR of every byte given.
        /// </summary>
        public static byte GetCrc(byte[] bytes)
        {
            return bytes.Aggregate((byte)0, (crc, item) => (byte)(crc ^ item));
        }
    }
}
