/*
 * Checks three parts of Shared: HART frame building and its checksum in Methods, text date entry
 * on AdditionalDeviceInfo, and the range validator with change notification on
 * AdditionalDeviceSettings.AssemblyNumberInput. Errors are read through the IDataErrorInfo indexer
 * by property name, which yields null when the value is valid.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fdt.Dtm.Network.Hart;
using Shared;
using Shared.Enums;
using Shared.ParametersViewModels;
using Xunit;

namespace Tests
{
    public class SharedTests
    {
        [Fact]
        public void FramesCarryPreamblesAddressCountDataAndChecksum()
        {
            // Default short addressing; for this frame the expected bytes are compared in full.
            var shortAddress = new HartDeviceAddress(5, "shortTag", "longTag");
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0x02, 0x85, 0x01, 0x00, 0x86 },
                Methods.CreateCommunicationData(2, true, shortAddress, 1));

            var longAddress = new HartDeviceAddress(0, "shortTag", "longTag", HartDeviceAddress.AddressingModeSelection.Long,
                new HartLongAddress(0xE3, 0x5B, 0x0A, 0x0B, 0x0C));
            // Only the first 13 bytes of the long-address frame are compared literally; the rest
            // is covered by the checksum check below.
            byte[] frame = Methods.CreateCommunicationData(1, false, longAddress, 34, new byte[] { 0x3F, 0x80, 0x00, 0x00 });
            Assert.Equal(new byte[] { 0xFF, 0x82, 0x23, 0x5B, 0x0A, 0x0B, 0x0C, 34, 4, 0x3F, 0x80, 0x00, 0x00 }, frame.Take(13));
            // Instead of listing the trailing bytes, the test expects GetCrc to return zero for
            // the frame with its first byte dropped.
            Assert.Equal(0, Methods.GetCrc(frame.Skip(1).ToArray()));
        }

        [Fact]
        public void DateTypedAsTextIsCheckedForFormatAndYear()
        {
            var info = new AdditionalDeviceInfo { Date = new DateTime(2024, 1, 15) };
            IDataErrorInfo errors = info;

            // A valid entry both clears the error and updates Date.
            info.DateInput = "05.03.2025";
            Assert.Null(errors[nameof(AdditionalDeviceInfo.DateInput)]);
            Assert.Equal(new DateTime(2025, 3, 5), info.Date);

            info.DateInput = "2025-03-05";
            Assert.Equal("Формат даты должен быть дд.ММ.гггг!", errors[nameof(AdditionalDeviceInfo.DateInput)]);
            // Each failure has its own error text, and a rejected entry leaves Date at the last
            // accepted value, as the final assertion shows.
            info.DateInput = "05.03.1899";
            Assert.Equal("Год не может быть меньше чем 1900.", errors[nameof(AdditionalDeviceInfo.DateInput)]);
            Assert.Equal(new DateTime(2025, 3, 5), info.Date);
        }

        [Fact]
        public void InputValidatorGivesItsMessageAndChangesAreNotified()
        {
            var settings = new AdditionalDeviceSettings();
            IDataErrorInfo input = settings.AssemblyNumberInput;
            string changed = null;
            settings.AssemblyNumberInput.PropertyChanged += (sender, e) => changed = e.PropertyName;

            // The upper bound is accepted and raises PropertyChanged for Value; one above it is
            // rejected with an error message.
            settings.AssemblyNumberInput.Value = 16777215;
            Assert.Null(input["Value"]);
            Assert.Equal("Value", changed);
            settings.AssemblyNumberInput.Value = 16777216;
            Assert.Equal("Значение не может быть больше чем 16777215 (24-битное число).", input["Value"]);
        }
    }
}
