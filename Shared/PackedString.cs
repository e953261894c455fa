using System.Linq;
using System.Text;

namespace Shared
{
    /// <summary>
    /// HART packed ASCII: each character keeps its low six bits, and four characters fill three
    /// bytes. Lower-case letters are sent as upper case.
    /// </summary>
    public static class PackedString
    {
        public static byte[] GetBytes(string text)
        {
            string upper = GetTemplateString(text, (text.Length + 3) / 4 * 4).ToUpperInvariant();
            var bytes = new byte[upper.Length / 4 * 3];

            for (int group = 0; group < upper.Length / 4; group++)
            {
                int bits = upper.Skip(group * 4).Take(4).Aggregate(0, (value, item) => (value << 6) | (item & 0x3F));
                bytes[group * 3] = (byte)(bits >> 16);
                bytes[group * 3 + 1] = (byte)(bits >> 8);
                bytes[group * 3 + 2] = (byte)bits;
            }

            return bytes;
        }

        /// <summary>
        /// A six-bit code below 0x20 stands for the character 0x40 higher ('@' to '_').
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            var text = new StringBuilder();

            for (int group = 0; group + 2 < bytes.Length; group += 3)
            {
                int bits = (bytes[group] << 16) | (bytes[group + 1] << 8) | bytes[group + 2];
                for (int shift = 18; shift >= 0; shift -= 6)
                {
                    int code = (bits >> shift) & 0x3F;
                    text.Append((char)(code < 0x20 ? code + 0x40 : code));
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// Pads the text with spaces or cuts it to the length. A null text gives spaces only.
        /// </summary>
        public static string GetTemplateString(string text, int length)
        {
            return (text ?? string.Empty).PadRight(length).Substring(0, length);
        }
    }
}
