/*
 * Links a transmitter screen to the device. Each DeviceParametersContainer property holds one
 * group of device data, and each RelayCommand forwards to the MelvizaFunction given to the
 * constructor, sometimes passing a value read from one of those containers. The constructor builds
 * every command and attaches a 4–20 mA check to the current loop input. Initialize runs the
 * startup reads, turns PV simulation off and seeds a local password, while Release hands cleanup
 * to the function. Static lists supply the fixed choices offered by the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared;
using Melviza.Device.Dtm.Enums;
using Melviza.Device.Dtm.ParametersViewModels;
using Shared.Enums;
using Shared.Infrastructure;
using Shared.ParametersViewModels;

namespace Melviza.Dtm.UserInterface.MelvizaUi
{
    /// <summary>
    /// View model for the transmitter screen; each command forwards to the MelvizaFunction given in the
    /// constructor.
    /// </summary>
    public class MelvizaViewModel : DeviceViewModel
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards, so the command lambdas can call
        /// it without checks.
        /// </summary>
        private readonly MelvizaFunction _function;
        /// <summary>
        /// Backing field, written only through the DeviceStatus setter.
        /// </summary>
        private DeviceStatus _deviceStatus;

        public MelvizaViewModel(MelvizaFunction function)
        {
            // A missing function fails here at construction rather than on the first command
            // execution.
            _function = function ?? throw new ArgumentNullException(nameof(function));
            // Commands exist before the constructor returns, so a view that binds afterwards never
            // sees null commands.
            CreateCommands();

            // Field initializers run before this body, so CurrentLoopValue.DeviceParameters is
            // already a FloatInput holding 4 at this point.
            CurrentLoopValue.DeviceParameters.SetValidator(value =>
            {
                // Bounds are inclusive: 4 and 20 pass, while 3.9 or 20.1 get the error text.
                // Returning null means the value is valid.
                if (value < 4 || value > 20)
                    return "Значение не может быть меньше 4 мА или больше 20 мА";
                return null;
            });
        }

        public DeviceStatus DeviceStatus
        {
            get => _deviceStatus;
            set => SetAndNotifyProperty(ref _deviceStatus, value);
        }
        /// <summary>
        /// Every command property is assigned only in CreateCommands.
        /// </summary>
        public RelayCommand ReadAdditionaDeviceInfoCommand { get; private set; }
        public RelayCommand WriteAdditionaDeviceInfoCommand { get; private set; }
        public RelayCommand ReadSensorInfoCommand { get; private set; }
        public RelayCommand ReadMeasureCommand { get; private set; }
        public RelayCommand ReadMeasureSettingsCommand { get; private set; }
        public RelayCommand WriteMeasureSettingsCommand { get; private set; }
        public RelayCommand WriteUnitCodeCommand { get; private set; }
        public RelayCommand SetPvSimulationValueCommand { get; private set; }
        public RelayCommand DisablePvSimulationCommand { get; private set; }
        public RelayCommand ReadRawPvCommand { get; private set; }
        public RelayCommand AdjustMeasurementsCommand { get; private set; }
        public RelayCommand ResetMeasuremntsAdjustmentCommand { get; private set; }
        public RelayCommand SetPvLowerRangeCommand { get; private set; }
        public RelayCommand SetPvUpperRangeCommand { get; private set; }
        public RelayCommand SetRangeForcelyCommand { get; private set; }
        public RelayCommand SetCurrentLoopValueCommand { get; private set; }
        public RelayCommand SetCurrentLoopValue0PercentCommand { get; private set; }
        public RelayCommand SetCurrentLoopValue25PercentCommand { get; private set; }
        public RelayCommand SetCurrentLoopValue50PercentCommand { get; private set; }
        public RelayCommand SetCurrentLoopValue75PercentCommand { get; private set; }
        public RelayCommand SetCurrentLoopValue100PercentCommand { get; private set; }
        public RelayCommand DisableCurrentLoopCommand { get; private set; }
        public RelayCommand ReadAlarmLevelSettingsCommand { get; private set; }
        public RelayCommand WriteAlarmLevelSettingsCommand { get; private set; }
        public RelayCommand ReadCurrentLoopFilterCommand { get; private set; }
        public RelayCommand WriteCurrentLoopFilterCommand { get; private set; }
        public RelayCommand WriteAssemblyNumberCommand { get; private set; }
        public RelayCommand WritePollingAddressCommand { get; private set; }
        public RelayCommand WritePasswordCommand { get; private set; }
        public RelayCommand RebootDeviceCommand { get; private set; }
        public RelayCommand ResetDeviceToFactoryCommand { get; private set; }
        public RelayCommand ReadAdditionalDeviceStatusCommand { get; private set; }
        public RelayCommand ReadPeakDetectorCommand { get; private set; }
        public RelayCommand ResetPeakDetectorCommand { get; private set; }
        public RelayCommand ReadZeroTrimSettingsCommand { get; private set; }
        public RelayCommand ReadScaleTrimSettingsCommand { get; private set; }
        public RelayCommand WriteZeroTrimSettingsCommand { get; private set; }
        public RelayCommand WriteScaleTrimSettingsCommand { get; private set; }
        public DeviceParametersContainer<MelvizaDeviceInfo> DeviceInfo { get; } = 
            new DeviceParametersContainer<MelvizaDeviceInfo>();
        public DeviceParametersContainer<AdditionalDeviceInfo> AdditionalDeviceInfo { get; } = 
            new DeviceParametersContainer<AdditionalDeviceInfo>();
        public DeviceParametersContainer<SensorInfo> SensorInfo { get; } = 
            new DeviceParametersContainer<SensorInfo>();
        public DeviceParametersContainer<Measure> Measure { get; } = 
            new DeviceParametersContainer<Measure>();
        public DeviceParametersContainer<MelvizaMeasureSettings> MeasureSettings { get; } = 
            new DeviceParametersContainer<MelvizaMeasureSettings>();
        public DeviceParametersContainer<PvSimulation> PvSimulation { get; } = 
            new DeviceParametersContainer<PvSimulation>();
        /// <summary>
        /// Only MeasurementsAdjustment, CurrentLoopValue, AdditionalDeviceSettings and
        /// PasswordSettings get their DeviceParameters object here, so those can be edited before
        /// any read from the device.
        /// </summary>
        public DeviceParametersContainer<MeasurementsAdjustment> MeasurementsAdjustment { get; } = 
            new DeviceParametersContainer<MeasurementsAdjustment>
                {DeviceParameters = new MeasurementsAdjustment()};
        public DeviceParametersContainer<object> RangeSettings { get; } = 
            new DeviceParametersContainer<object>();
        /// <summary>
        /// Starts at 4, the validator's lower bound, so the initial value is valid.
        /// </summary>
        public DeviceParametersContainer<FloatInput> CurrentLoopValue { get; } = 
            new DeviceParametersContainer<FloatInput>
                { DeviceParameters = new FloatInput {Value = 4 } };
        public DeviceParametersContainer<MelvizaAlarmLevelSettings> AlarmLevelSettings { get; } = 
            new DeviceParametersContainer<MelvizaAlarmLevelSettings>();
        public DeviceParametersContainer<ByteInput> CurrentLoopFilter { get; } = 
            new DeviceParametersContainer<ByteInput>();
        public DeviceParametersContainer<AdditionalDeviceSettings> AdditionalDeviceSettings {get;} = 
            new DeviceParametersContainer<AdditionalDeviceSettings>
                {DeviceParameters = new AdditionalDeviceSettings()};
        /// <summary>
        /// Created up front because Initialize sets Password.Value on it directly.
        /// </summary>
        public DeviceParametersContainer<PasswordSettings> PasswordSettings { get; } = 
            new DeviceParametersContainer<PasswordSettings>
                {DeviceParameters = new PasswordSettings()};
        public DeviceParametersContainer<object> RebootAndReset {get;} = 
            new DeviceParametersContainer<object>();
        public DeviceParametersContainer<AdditionalDeviceStatus> AdditionalDeviceStatus { get; } = 
            new DeviceParametersContainer<AdditionalDeviceStatus>();
        public DeviceParametersContainer<PeakDetectorStatus> PeakDetectorStatus { get; } = 
            new DeviceParametersContainer<PeakDetectorStatus>();
        /// <summary>
        /// The zero trim pairs with TrimType.Zero, while ScaleTrimSettings below pairs with
        /// TrimType.Span in CreateCommands.
        /// </summary>
        public DeviceParametersContainer<TrimSettings> ZeroTrimSettings { get; } = 
            new DeviceParametersContainer<TrimSettings>();
        public DeviceParametersContainer<TrimSettings> ScaleTrimSettings { get; } = 
            new DeviceParametersContainer<TrimSettings>();

        /// <summary>
        /// Enum.GetValues runs once in the static initializer, and Cast wraps that array lazily.
        /// </summary>
        public static IEnumerable<MeasurementsAdjustmentType> MeasurementsAdjustmentsTypeValues { get; } =
            Enum.GetValues(typeof(MeasurementsAdjustmentType)).Cast<MeasurementsAdjustmentType>();
        public static IEnumerable<UnitCode> UnitCodeValues { get; } = Enum.GetValues(typeof(UnitCode)).Cast<UnitCode>();
        /// <summary>
        /// A hand-written list rather than Enum.GetValues, so only these four transfer functions
        /// are offered, in this order.
        /// </summary>
        public static IEnumerable<TransferFunction> TransferFunctionValues { get; } = new List<TransferFunction>
        {
            TransferFunction.Linear,
            TransferFunction.Sqrt3,
            TransferFunction.Sqrt,
            TransferFunction.Sqrt5
        };
        /// <summary>
        /// Range(0, 51) yields the 51 values 0 through 50. At the 0.2 factor of
        /// SqrtValuesToPercentConverter, 50 reads as 10.
        /// </summary>
        public static IEnumerable<byte> SqrtValues { get; } = Enumerable.Range(0, 51).Select(item => (byte)item);
        /// <summary>
        /// Only Low and High are offered as alarm levels.
        /// </summary>
        public static IEnumerable<AlarmLevel> AlarmLevelValues { get; } = new List<AlarmLevel>
        {
            AlarmLevel.Low,
            AlarmLevel.High
        };
        /// <summary>
        /// Range(0, 64) yields the addresses 0 through 63.
        /// </summary>
        public static IEnumerable<byte> PollingAddressValues { get; } = Enumerable.Range(0, 64).Select(item => (byte)item);

        /// <summary>
        /// Runs the startup requests one after another in this fixed order.
        /// </summary>
        public override void Initialize()
        {
           _function.ReadDeviceInfo();
           _function.ReadAdditionalInfo();
           _function.ReadSensorInfo();
           // Simulation is switched off, with the same call as DisablePvSimulationCommand, before
           // the first ReadMeasure that follows.
           _function.SetPvSimulationValue(false, 0);
           _function.ReadMeasure();
           _function.ReadMeasureSettings();
           _function.ReadAlarmLevelSettings();
           _function.ReadCurrentLoopFilter();
           _function.ReadWriteProtectionStatus();
           // Sets the local input only; nothing is written to the device until
           // WritePasswordCommand runs.
           PasswordSettings.DeviceParameters.Password.Value = 123;
           _function.ReadPeakDetector();
           _function.ReadAdditionalDeviceStatus();
        }
        /// <summary>
        /// Cleanup is left entirely to the function. The commands still reference it, so they
        /// should not run after this.
        /// </summary>
        public override void Release()
        {
            _function.Release();
        }

        /// <summary>
        /// Each lambda reads container values when the command executes, not when it is created, so
        /// the latest edits in the view are what get sent.
        /// </summary>
        public void CreateCommands()
        {
            ReadAdditionaDeviceInfoCommand = new RelayCommand(_ => _function.ReadAdditionalInfo());
            WriteAdditionaDeviceInfoCommand = new RelayCommand(_ => _function.WriteAdditionalInfo());
            ReadSensorInfoCommand = new RelayCommand(_ => _function.ReadSensorInfo());
            ReadMeasureCommand = new RelayCommand(_ => _function.ReadMeasure());
            ReadMeasureSettingsCommand = new RelayCommand(_ => _function.ReadMeasureSettings());
            WriteMeasureSettingsCommand = new RelayCommand(_ => _function.WriteMeasureSettings());
            WriteUnitCodeCommand = new RelayCommand(_ => _function.WriteUnitCode());
            // Passes true together with the simulated PV value taken from the PvSimulation input
            // at execution time.
            SetPvSimulationValueCommand = 
                new RelayCommand(_ => _function.SetPvSimulationValue(true, PvSimulation.DeviceParameters.PvValueInput.Value));
            DisablePvSimulationCommand = 
                new RelayCommand(_ => _function.SetPvSimulationValue(false, 0));
            ReadRawPvCommand = new RelayCommand(_ => _function.ReadRawPv());
            AdjustMeasurementsCommand = new RelayCommand(_ => _function.AdjustMeasurements());
            ResetMeasuremntsAdjustmentCommand = new RelayCommand(_ => _function.ResetMeasurementsAdjustment());
            SetPvLowerRangeCommand = new RelayCommand(_ => _function.SetPvLowerRange());
            SetPvUpperRangeCommand = new RelayCommand(_ => _function.SetPvUpperRange());
            SetRangeForcelyCommand = new RelayCommand(_ => _function.SetRangeForcely());
            // Sends whatever value the input holds when the command executes.
            SetCurrentLoopValueCommand = new RelayCommand(_ => _function.SetCurrentLoopValue(CurrentLoopValue.DeviceParameters.Value));
            // The preset percentages map onto 4–20 mA as 4 + 16 × fraction, so 0% gives 4, 25%
            // gives 8, 50% gives 12, 75% gives 16 and 100% gives 20.
            SetCurrentLoopValue0PercentCommand = new RelayCommand(_ => _function.SetCurrentLoopValue(4));
            SetCurrentLoopValue25PercentCommand = new RelayCommand(_ => _function.SetCurrentLoopValue(8));
            SetCurrentLoopValue50PercentCommand = new RelayCommand(_ => _function.SetCurrentLoopValue(12));
            SetCurrentLoopValue75PercentCommand = new RelayCommand(_ => _function.SetCurrentLoopValue(16));
            SetCurrentLoopValue100PercentCommand = new RelayCommand(_ => _function.SetCurrentLoopValue(20));
            // Passes 0, which lies outside the 4–20 range. This literal never goes through the
            // CurrentLoopValue validator.
            DisableCurrentLoopCommand = new RelayCommand(_ => _function.SetCurrentLoopValue(0));
            ReadAlarmLevelSettingsCommand = new RelayCommand(_ => _function.ReadAlarmLevelSettings());
            WriteAlarmLevelSettingsCommand = new RelayCommand(_ => _function.WriteAlarmLevelSettings());
            ReadCurrentLoopFilterCommand = new RelayCommand(_ => _function.ReadCurrentLoopFilter());
            WriteCurrentLoopFilterCommand = new RelayCommand(_ => _function.WriteCurrentLoopFilter());
            WriteAssemblyNumberCommand = new RelayCommand(_ => _function.WriteAssemblyNumber());
            WritePollingAddressCommand = new RelayCommand(_ => _function.WritePollingAddress());
            WritePasswordCommand = new RelayCommand(_ => _function.WritePassword());
            RebootDeviceCommand = new RelayCommand(_ => _function.RebootDevice());
            ResetDeviceToFactoryCommand = new RelayCommand(_ => _function.ResetDeviceToFactory());
            ReadAdditionalDeviceStatusCommand = new RelayCommand( _ => _function.ReadAdditionalDeviceStatus());
            ReadPeakDetectorCommand = new RelayCommand(_ => _function.ReadPeakDetector());
            ResetPeakDetectorCommand = new RelayCommand(_ => _function.ResetPeakDetector());
            // The zero trim uses TrimType.Zero, and the scale trim on the next line uses
            // TrimType.Span.
            ReadZeroTrimSettingsCommand = new RelayCommand(_ => _function.ReadTrimSettings(TrimType.Zero));
            ReadScaleTrimSettingsCommand = new RelayCommand(_ => _function.ReadTrimSettings(TrimType.Span));
            // Only the IsActive flag of the matching TrimSettings is sent, read when the command
            // executes.
            WriteZeroTrimSettingsCommand = new RelayCommand(_ => _function.WriteTrimSettings(TrimType.Zero, ZeroTrimSettings.DeviceParameters.IsActive));
            WriteScaleTrimSettingsCommand = new RelayCommand(_ => _function.WriteTrimSettings(TrimType.Span, ScaleTrimSettings.DeviceParameters.IsActive));
        }
    }
}
