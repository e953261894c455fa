/*
 * Supplies its base class with the parts of one device: communication, user-interface and message
 * connectors built around this model, a network data container, and a function list built from the
 * function dictionary.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.Functions;
using Melviza.Device.Dtm;
using Shared.Infrastructure;

namespace Melviza.Dtm.Device
{
    [DtmDeviceModel]
    public class DeviceModel : DeviceModelBase
    {
        /// <summary>
        /// Функции устройства и их id. Начальная функция должна быть помечена цифрой 1.
        /// </summary>
        public Dictionary<int, UiFunction> FunctionByIdDictionary { get; } = new Dictionary<int, UiFunction>
        {
            [1] = new UiFunction(1, "Открыть окно", true, false),
            [2] = new UiFunction(2, "Сменить адрес", true, false),
        };

        protected override ICommunicationController CreateCommunicationController()
        {
            // The controller gets this instance as its owner, as do the two connectors created
            // below.
            return new CommunicationController(this);
        }

        protected override IUserInterfaceConnector CreateUserInterfaceConnector()
        {
            return new UserInterfaceConnector(this);
        }

        protected override NetworkDataContainer CreateNetworkDataContainer()
        {
            // Takes the container's tag from this DTM component's runtime information.
            return new NetworkDataContainer(DtmComponent.RuntimeInformation.DtmSystemTag, 7);
        }

        protected override FunctionInfo CreateFunctions()
        {
            FdtList<FunctionItem> functionList = new FdtList<FunctionItem>();

            foreach (var function in FunctionByIdDictionary)
            {
                // Only the dictionary value is added, so the list carries the id passed to the
                // UiFunction constructor, not the dictionary key.
                functionList.Add(function.Value);
            }

            return new FunctionInfo()
            {
                FunctionItems = functionList,
                DefaultFunctionId = 1,
            };
        }

        protected override IDtmMessageConnector CreateDtmMessageConnector()
        {
            return new DtmMessageConnector(this);
        }
    }
}
