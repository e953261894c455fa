/*
 * Holds the connection settings that MireFenView binds to. Each setting setter stores its value
 * and forwards it through the MireFenFunction it was given, and construction sends the defaults
 * the same way. The function writes IsConnected and AvailableComPorts, and only these two raise
 * change notifications. Static lists supply the choices the view can offer.
 */
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using MireFen.Dtm.Enums;
using MireFen.Dtm.Messages;
using Shared;
using Shared.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MireFen.Dtm.UserInterface.MireFenUi
{
    public class MireFenViewModel : ViewModelBase
    {
        private readonly MireFenFunction _function;
        private bool _isConnected;
        /// <summary>
        /// Defaults of 3 seconds, 3 retries and the primary master type are sent to the
        /// driver when the view model is built.
        /// </summary>
        private int _communicationTimeoutInSeconds = 3;
        private int _communicationRetriesNumber = 3;
        private MasterType _masterType = MasterType.Primary;
        /// <summary>
        /// Empty until the first scan step assigns the port names.
        /// </summary>
        private IEnumerable<string> _availableComPorts = new List<string>();
        /// <summary>
        /// Stays null until the user picks a port, and nothing is sent for it at construction.
        /// </summary>
        private string _selectedComPort;

        public MireFenViewModel(MireFenFunction function)
        {
            // A null function throws here, before any default is sent.
            _function = function ?? throw new ArgumentNullException(nameof(function));

            // Each call starts its own operation, so the three requests run independently of each
            // other.
            _function.ChangeCommunicationTimeoutInSeconds(_communicationTimeoutInSeconds);
            _function.ChangeCommunicationRetriesNumber(_communicationRetriesNumber);
            _function.ChangeMasterType(_masterType);
        }

        public bool IsConnected
        {
            get => _isConnected;
            set => SetAndNotifyProperty(ref _isConnected, value);
        }

        public string SelectedComPort
        {
            get => _selectedComPort;
            set
            {
                // Every assignment is forwarded, even a repeat of the current value, and no change
                // notification is raised.
                _selectedComPort = value;
                _function.ChangeComPort(_selectedComPort);
            }
        }

        public IEnumerable<string> AvailableComPorts
        {
            get => _availableComPorts;
            set => SetAndNotifyProperty(ref _availableComPorts, value);
        }

        /// <summary>
        /// Yields the whole seconds 1 through 60 inclusive.
        /// </summary>
        public static IEnumerable<int> CommunicationTimeoutInSecondsValues { get; } = Enumerable.Range(1, 60);

        public int CommunicationTimeoutInSeconds
        {
            get => _communicationTimeoutInSeconds;
            set
            {
                _communicationTimeoutInSeconds = value;
                _function.ChangeCommunicationTimeoutInSeconds(_communicationTimeoutInSeconds);
            }
        }

        /// <summary>
        /// Yields 1 through 10 retries inclusive.
        /// </summary>
        public static IEnumerable<int> CommunicationRetriesNumberValues { get; } = Enumerable.Range(1, 10);

        public int CommunicationRetriesNumber
        {
            get => _communicationRetriesNumber;
            set 
            {
                _communicationRetriesNumber = value;
                _function.ChangeCommunicationRetriesNumber(_communicationRetriesNumber);
            }
        }

        /// <summary>
        /// Lists every value the MasterType enum declares.
        /// </summary>
        public static IEnumerable<MasterType> MasterTypeValues { get; } = Enum.GetValues(typeof(MasterType)).Cast<MasterType>();

        public MasterType MasterType
        {
            get => _masterType;
            set
            {
                // As with the other settings, the value is stored and forwarded without raising a
                // notification.
                _masterType = value;
                _function.ChangeMasterType(_masterType);
            }
        }
    }
}
