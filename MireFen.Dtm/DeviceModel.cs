/*
 * Supplies the DTM's parts through factory overrides and declares its parent HART channel in
 * InitializeInternal. The communication controller gets the DTM component, while the user
 * interface connector and child communication get the model itself. UserInterfaceConnector casts
 * the controller and child communication back to the concrete types created here, so those
 * factories must keep returning them.
 */
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.Functions;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Hart;
using Shared.Infrastructure;

namespace MireFen.Dtm
{
    [DtmDeviceModelAttribute]
    public class DeviceModel : DeviceModelBase
    {
        /// <summary>
        /// CreateFunctions publishes every entry of this dictionary, so adding an entry here adds a
        /// function item.
        /// </summary>
        public Dictionary<int, UiFunction> FunctionByIdDictionary { get; } = new Dictionary<int, UiFunction>
        {
            { 1, new UiFunction(1, "Открыть окно", isDefault:true, isSeparator: false)},
        };

        protected override ICommunicationController CreateCommunicationController()
        {
            // The controller takes only the DTM component, through which it reaches the logger,
            // UI, functions and parent channel.
            return new CommunicationControllerBase(DtmComponent);
        }

        protected override IUserInterfaceConnector CreateUserInterfaceConnector()
        {
            return new UserInterfaceConnector(this);
        }

        protected override FunctionInfo CreateFunctions()
        {
            var functionItems = new FdtList<FunctionItem>();
            foreach (var pair in FunctionByIdDictionary)
            {
                functionItems.Add(pair.Value);
            }

            // DefaultFunctionId must match a key in the dictionary; 1 is the entry marked
            // isDefault.
            return new FunctionInfo
            {
                FunctionItems = functionItems,
                DefaultFunctionId = 1,
            };
        }
        protected override ChildCommunicationChannel CreateChildCommunicationChannel()
        {
            var childSubTopology = new ChildSubTopology(DtmComponent);
            return new ChildCommunicationChannel(new ChildCommunicationBase(this), childSubTopology);
        }

        protected override IChildDtmEvents CreateChildDtmEvents()
        {
            return new ChildDtmEvents();
        }

        protected override NetworkDataContainer CreateNetworkDataContainer()
        {
            return new NetworkDataContainer(DtmComponent.RuntimeInformation.DtmSystemTag);
        }

        protected override void InitializeInternal()
        {
            const string parentCommunicationChannelTag = "channel";
            const string parentCommunicationChannelName = "HART Channel";
            // Registers one parent channel, tagged "channel", whose only bus category is the
            // default HART category.
            var busCategory = HartBasicInfo.CreateBusCategory(BusCategory.CategoryType.DefaultBusCategory);
            var parentCommunicationChannelConfiguration = new CommunicationChannelConfiguration(parentCommunicationChannelTag, parentCommunicationChannelName, new[] { busCategory });
            DtmComponent.Channels.SetCommunicationChannels(new[] { parentCommunicationChannelConfiguration });
        }
    }
}
