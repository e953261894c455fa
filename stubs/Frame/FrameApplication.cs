// Stand-in for an FDT frame application: loads DTMs from their assemblies, keeps the instances
// (its topology) and prints what they report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Functions;
using Shared;

namespace Frame
{
    public class FrameApplication
    {
        public List<DtmInstance> Instances { get; } = new List<DtmInstance>();

        /// <summary>
        /// Creates a DTM as a frame does: its IDtmConfiguration from the configuration assembly and
        /// its [DtmDeviceModel] class from the DTM assembly, then initializes it as a new dataset.
        /// </summary>
        public DtmInstance Load(string label, Assembly configurationAssembly, Assembly dtmAssembly)
        {
            var configuration = (IDtmConfiguration)Activator.CreateInstance(configurationAssembly.GetTypes()
                .Single(type => typeof(IDtmConfiguration).IsAssignableFrom(type)));
            configuration.Initialize(AppDomain.CurrentDomain.BaseDirectory, null, null);

            var deviceModel = (IDeviceModel)Activator.CreateInstance(dtmAssembly.GetTypes()
                .Single(type => type.IsDefined(typeof(DtmDeviceModelAttribute), false)));

            var instance = new DtmInstance(this, label, configuration, deviceModel);
            Instances.Add(instance);
            instance.Initialize();
            return instance;
        }

        /// <summary>
        /// Sends the requests to the instance's UserInterfaceConnector, as its screen does, and
        /// waits for the responses.
        /// </summary>
        public List<DtmResponseMessage> Send(DtmInstance instance, params DtmRequestMessage[] requests)
        {
            var connector = instance.DeviceModel.UserInterfaceConnector;
            return connector.EndProcessMessages(connector.BeginProcessMessages(requests, null, null, null)).ToList();
        }

        public void Print(string label, string text)
        {
            lock (this)
            {
                Console.WriteLine("[" + label + "] " + text);
            }
        }

        public void PrintCatalog(DtmInstance instance)
        {
            IdentityInfo identity = instance.Configuration.DtmIdentity;
            Print(instance.DtmSystemGuiLabel, "DTM " + identity.Name + ", " + identity.Vendor + ", " + identity.Id.ToString("B"));
            foreach (var deviceType in instance.Configuration.GetDeviceTypes(null))
            {
                Print(instance.DtmSystemGuiLabel, "device type " + deviceType.Identity.Name + ", " + deviceType.Identity.Id.ToString("B"));
            }

            foreach (var function in instance.PublishedFunctions.FunctionItems.OfType<UiFunction>())
            {
                Print(instance.DtmSystemGuiLabel, "function " + function.Id + " \"" + function.Label + "\"");
            }
        }

        /// <summary>
        /// A message or value with its public properties, nested objects included.
        /// </summary>
        public static string Describe(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case Enum enumValue:
                    return enumValue + " (" + enumValue.GetDescription() + ")";
                case string text:
                    return "\"" + text + "\"";
                case IFormattable formattable when value.GetType().IsPrimitive || value is DateTime:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                case IEnumerable items:
                    return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
            }

            if (value.GetType().IsPrimitive)
                return value.ToString();

            var properties = value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.GetIndexParameters().Length == 0);
            return value.GetType().Name + " { "
                + string.Join(", ", properties.Select(property => property.Name + " = " + Describe(property.GetValue(value))))
                + " }";
        }
    }
}
