/*
 * Backs the Melviza device dialog by building the view and its view model, turning its public
 * actions into device request messages and writing the responses back into view model sections.
 * Most actions go through the inherited StartSendOperation, which is given an operation name, a
 * Russian text, a request, the view model section concerned and, optionally, a callback that
 * copies the typed response into that section. Range-changing actions first ask for confirmation
 * inside their own operation and afterwards re-read the measure settings. The measure, alarm and
 * loop-filter reads and writes attach input validators to each new parameters object.
 * Device-pushed events arrive through ProcessDtmEvents and update the same view model.
 * CreateUserInterface has to run first, because it creates the view model and sets the operations
 * group name that Release and Close use.
 */
using System;
using System.Windows;

using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

using Fdt.Exceptions;

using Melviza.Device.Dtm.ParametersViewModels;
using Melviza.Device.Dtm.Enums;
using Melviza.Device.Dtm.Messages;

using Shared;
using Shared.Enums;
using Shared.Messages;
using Shared.ParametersViewModels;


namespace Melviza.Dtm.UserInterface.MelvizaUi
{
    /// <summary>
    /// Marks the class as a user-interface function with instance version 1 whose control type is a
    /// dialog.
    /// </summary>
    [DtmUserInterfaceFunctionAttribute(functionInstanceVersion: 1)]
    [DtmUserInterfaceFunctionControl(functionUiType: Fdt.Deployment.UiControlType.Dialog)]
    public class MelvizaFunction : Shared.DeviceUiFunction
    {
        /// <summary>
        /// Typed handle to the same view model that CreateUserInterface also stores in the
        /// inherited _viewModel, so the methods here can reach Melviza-specific sections without a
        /// cast. It is null until CreateUserInterface runs, and the methods here assume it has run.
        /// </summary>
        private MelvizaViewModel _viewModelInternal;

        /// <summary>
        /// Builds the view model with a back reference to this function, binds a new MelvizaView to
        /// it and names the group under which Release and Close track their operations. The view is
        /// returned as the user interface object.
        /// </summary>
        protected override object CreateUserInterface()
        {
            _viewModelInternal = new MelvizaViewModel(this);
            // Both fields point to one instance, so a write made through either one is seen by the
            // bound view.
            _viewModel = _viewModelInternal;

            var melvizaView = new MelvizaView { DataContext = _viewModel };
            _operationsGroupName = "melvizaOperationsGroup";
            // The connection state is asked for once the view model and the group name are set,
            // because CheckIsConnected writes the view model and may start its reads.
            CheckIsConnected();

            return melvizaView;
        }

        /// <summary>
        /// Applies a batch of device-pushed events in order, matching each one by its runtime type.
        /// Connection, last-message and device-status events go into the view model, while the
        /// disconnection flag is kept in the inherited _isDisconnectionInProgress. Any other
        /// message type throws FdtOperationFailedException: events already handled stay applied and
        /// the rest of the batch is skipped.
        /// </summary>
        protected override void ProcessDtmEvents(Fdt.FdtList<Fdt.Dtm.DtmEventMessage> eventMessages)
        {
            foreach (var eventMessage in eventMessages)
            {
                switch (eventMessage)
                {
                    case UpdateConnectionStatusMessage updateConnectionStatusMessage:
                        _viewModelInternal.IsConnected = updateConnectionStatusMessage.IsConnected;
                        break;
                    
                    case UpdateLastMessage updateLastMessage:
                        _viewModelInternal.AddMessage(updateLastMessage.LastMessage, updateLastMessage.IsError);
                        break;
                    
                    case UpdateDeviceStatusMessage updateDeviceStatusMessage:
                        _viewModelInternal.DeviceStatus = updateDeviceStatusMessage.DeviceStatus;
                        break;
                    
                    case IsDisconnectionInProgressMessage isDisconnectionInProgressMessage:
                        // The flag is only stored here; nothing in this class reads it.
                        _isDisconnectionInProgress = isDisconnectionInProgressMessage.IsDisconnectionInProgress;
                        break;
                    
                    default:
                        throw new Fdt.FdtOperationFailedException();
                }
            }
        }
        
        /// <summary>
        /// Requests cancellation of the operations started under _operationsGroupName and then
        /// blocks until they finish, so none of them is still running after Close returns. Of the
        /// operations shown here, only Release starts one under that group.
        /// </summary>
        protected override void Close()
        {
            _dtmOperation.CancelAll(_operationsGroupName);
            _dtmOperation.WaitAll(_operationsGroupName);
        }

        /// <summary>
        /// Queues the reset of the view model sections as one operation. The clearing runs inside
        /// that operation, not during this call.
        /// </summary>
        public override void Release()
        {
            var dtmOperation = new DtmOperation("Release", context => {
                _viewModelInternal.DeviceStatus = null;

                _viewModelInternal.DeviceInfo.DeviceParameters = null;
                _viewModelInternal.AdditionalDeviceInfo.DeviceParameters = null;
                _viewModelInternal.SensorInfo.DeviceParameters = null;
                _viewModelInternal.Measure.DeviceParameters = null;
                _viewModelInternal.MeasureSettings.DeviceParameters = null;
                _viewModelInternal.PvSimulation.DeviceParameters = null;
                _viewModelInternal.MeasurementsAdjustment.DeviceParameters.MeasurementsAdjustmentType = MeasurementsAdjustmentType.AdjustZero;
                _viewModelInternal.MeasurementsAdjustment.DeviceParameters.DeviceMeasurement.Value = 0;
                _viewModelInternal.MeasurementsAdjustment.DeviceParameters.EtalonValue.Value = 0;
                _viewModelInternal.ZeroTrimSettings.DeviceParameters = null;
                _viewModelInternal.ScaleTrimSettings.DeviceParameters = null;
                _viewModelInternal.CurrentLoopValue.DeviceParameters.Value = 4f;
                _viewModelInternal.AlarmLevelSettings.DeviceParameters = null;
                _viewModelInternal.CurrentLoopFilter.DeviceParameters = null;
                _viewModelInternal.AdditionalDeviceSettings.DeviceParameters.AssemblyNumberInput.Value = 0;
                _viewModelInternal.AdditionalDeviceSettings.DeviceParameters.PollingAddressToWrite = 0;
                // Release clears the sections on the UI thread as a non-abortable operation, so
                // the bound controls never see a half-cleared view model. Sections the reads
                // replace wholesale are set to null. MeasurementsAdjustment, CurrentLoopValue and
                // AdditionalDeviceSettings are instead reset field by field, because later code
                // writes into their DeviceParameters without a null check.
                _viewModelInternal.AdditionalDeviceStatus.DeviceParameters = null;
                _viewModelInternal.PeakDetectorStatus.DeviceParameters = null;
            });
            
            // Passing _operationsGroupName makes this one of the operations that Close cancels and
            // waits for.
            _dtmOperation.Start(_operationsGroupName, dtmOperation, DtmOperationExecutionType.ParalelNotAbortableWithMessages, DtmOperationThreadType.UiThread);
        }

        #region Primary methods

        /// <summary>
        /// Asks the device whether it is connected, using a single request message, and copies the
        /// answer into IsConnected. CreateUserInterface calls this once. Later changes arrive as
        /// UpdateConnectionStatusMessage events in ProcessDtmEvents.
        /// </summary>
        public void CheckIsConnected()
        {
            var checkConnectionOperation = new DtmOperation("CheckIsConnected", context =>
            {
                var requests = new Fdt.FdtList<Fdt.Dtm.DtmRequestMessage>
                {
                    new CheckIsConnectedRequestMessage()
                };

                var responseMessages = base.SendRequests(requests);

                // The answer is used only when exactly one response arrives and it is a
                // CheckIsConnectedResponseMessage. With zero responses, several responses or
                // another response type, IsConnected keeps its previous value.
                if (responseMessages.Count == 1 && responseMessages[0] is CheckIsConnectedResponseMessage checkConnectionResponse)
                {
                    _viewModelInternal.IsConnected = checkConnectionResponse.IsConnected;
                }
            });

            // Unlike Release, this operation is started without _operationsGroupName, and its
            // execution type is synchronous and not abortable.
            _dtmOperation.Start(checkConnectionOperation, DtmOperationExecutionType.SyncronousNotAbortable);
        }

        /// <summary>
        /// Reads the device identification data and replaces DeviceInfo.DeviceParameters with the
        /// object from the response.
        /// </summary>
        public void ReadDeviceInfo()
        {
            // The first type argument is the section's parameter type and the second is the
            // response type the callback receives. The calls in this class use base., this. or no
            // prefix; since the class declares no StartSendOperation of its own, all of them reach
            // the same inherited method.
            base.StartSendOperation<MelvizaDeviceInfo, ReadMelvizaDeviceInfoResponseMessage>(
                "ReadDeviceInfo",
                "Считать информацию об устройстве",
                new ReadMelvizaDeviceInfoRequestMessage(),
                _viewModelInternal.DeviceInfo,
                response => { 
                    _viewModelInternal.DeviceInfo.DeviceParameters = response.DeviceInfo;
                });
        }

        public void ReadAdditionalInfo()
        {
            StartSendOperation<AdditionalDeviceInfo, ReadAdditionalDeviceInfoResponseMessage>(
                "ReadAdditionalDeviceInfo",
                "Считать дополнительную информацию об устройстве",
                new ReadAdditionalDeviceInfoRequestMessage(),
                _viewModelInternal.AdditionalDeviceInfo,
                response => {
                    _viewModelInternal.AdditionalDeviceInfo.DeviceParameters = response.AdditionalDeviceInfo;
                });
        }

        /// <summary>
        /// Sends the current AdditionalDeviceInfo parameters as they are and then shows
        /// NewAdditionalDeviceInfo from the response. The section therefore reflects what the
        /// device reports after the write rather than what was typed.
        /// </summary>
        public void WriteAdditionalInfo()
        {
            StartSendOperation<AdditionalDeviceInfo, WriteAdditionalDeviceInfoResponseMessage>(
                "WriteAdditionalDeviceInfo",
                "Записать дополнительную информацию об устройстве",
                new WriteAdditionalDeviceInfoRequestMessage(_viewModelInternal.AdditionalDeviceInfo.DeviceParameters),
                _viewModelInternal.AdditionalDeviceInfo,
                response => {
                    _viewModelInternal.AdditionalDeviceInfo.DeviceParameters = response.NewAdditionalDeviceInfo;
                });
        }

        public void ReadSensorInfo()
        {
            base.StartSendOperation<SensorInfo, ReadSensorInfoResponseMessage>(
                "ReadSensorInfo",
                "Считать информацию о сенсоре",
                new ReadSensorInfoRequestMessage(),
                _viewModelInternal.SensorInfo,
                response => {
                    _viewModelInternal.SensorInfo.DeviceParameters = response.SensorInfo;
                });
        }

        #region Measure
        public void ReadMeasure()
        {
            this.StartSendOperation<Measure, ReadMeasureResponseMessage>(
                "ReadMeasure",
                "Считать текущее измерение",
                new ReadMeasureRequestMessage(),
                _viewModelInternal.Measure,
                response => {
                    _viewModelInternal.Measure.DeviceParameters = response.Measure;
                });
        }

        /// <summary>
        /// Sends the caller's flag and value rather than values from the view model, and then shows
        /// the PvSimulation state the device returns.
        /// </summary>
        public void SetPvSimulationValue(bool enableSimulation, float pvValue)
        {
            this.StartSendOperation<PvSimulation, SetPvSimulationValueResponseMessage>(
                "SetPvSimulationValue",
                "Установить значение симуляции PV",
                new SetPvSimulationValueRequestMessage(enableSimulation, pvValue),
                _viewModelInternal.PvSimulation,
                response => { _viewModelInternal.PvSimulation.DeviceParameters = response.PvSimulation; });
        }

        /// <summary>
        /// Writes the raw value into the existing MeasurementsAdjustment parameters instead of
        /// replacing the object, so MeasurementsAdjustmentType and EtalonValue keep what the user
        /// entered. DeviceParameters and DeviceMeasurement must therefore be non-null here.
        /// </summary>
        public void ReadRawPv()
        {
            this.StartSendOperation<MeasurementsAdjustment, ReadRawPvResponseMessage>(
                "ReadRawPv",
                "Считать необработанное значение PV",
                new ReadRawPvRequestMessage(),
                _viewModelInternal.MeasurementsAdjustment,
                response => {
                    _viewModelInternal.MeasurementsAdjustment.DeviceParameters.DeviceMeasurement.Value = response.RawPvValue;
                });
        }

        /// <summary>
        /// Copies the adjustment type, DeviceMeasurement and EtalonValue out of the view model
        /// before starting, so the request carries the values present at the moment of the call. No
        /// callback is given, so nothing in the section is updated from the response.
        /// </summary>
        public void AdjustMeasurements()
        {
            MeasurementsAdjustmentType measurementsAdjustType = _viewModelInternal.MeasurementsAdjustment.DeviceParameters.MeasurementsAdjustmentType;
            float deviceMeasurement = _viewModelInternal.MeasurementsAdjustment.DeviceParameters.DeviceMeasurement.Value;
            float etalonValue = _viewModelInternal.MeasurementsAdjustment.DeviceParameters.EtalonValue.Value;

            this.StartSendOperation<MeasurementsAdjustment, AdjustMeasurementResponseMessage>(
                "AdjustMeasurement",
                "Подстроить измерение",
                new AdjustMeasurementRequestMessage(measurementsAdjustType, deviceMeasurement, etalonValue),
                _viewModelInternal.MeasurementsAdjustment);
        }

        /// <summary>
        /// Once the device confirms the reset, the response body is ignored and both entered values
        /// are zeroed, which is the same state Release leaves. MeasurementsAdjustmentType is kept
        /// as it is.
        /// </summary>
        public void ResetMeasurementsAdjustment()
        {
            this.StartSendOperation<MeasurementsAdjustment, ResetMeasurmentsAdjustmentResponseMessage>(
                "ResetMeasurementsAdjustment",
                "Сбросить подстроечные коэффициенты",
                new ResetMeasurmentsAdjustmentRequestMessage(),
                _viewModelInternal.MeasurementsAdjustment,
                _ =>
                {
                    _viewModelInternal.MeasurementsAdjustment.DeviceParameters.DeviceMeasurement.Value = 0;
                    _viewModelInternal.MeasurementsAdjustment.DeviceParameters.EtalonValue.Value = 0;
                });
        }
        #endregion

        #region MeasureSettings
        /// <summary>
        /// Shows the confirmation inside its own non-abortable operation and starts the set
        /// operation only after that, so a No answer means the request is never sent. The section
        /// passed is RangeSettings with object as its parameter type, so the response itself is not
        /// stored. ReadMeasureSettings then refreshes the range shown.
        /// </summary>
        public void SetPvLowerRange()
        {
            var dtmOperation = new DtmOperation("SetPvLowerRange", context => {
                
                MessageBoxResult msgBoxResult = _uiComponent.FrameUi.ShowMessageBox("Вы уверены что хотите осуществить данное действие?", "Внимание", MessageBoxButton.YesNo);
                // Any result other than No continues to the request.
                if (msgBoxResult == MessageBoxResult.No)
                    return;
                
                this.StartSendOperation<object, SetPvLowerRangeResponseMessage>(
                    "ExecuteSetPvLowerRange",
                    "Установить минимум диапазона",
                    new SetPvLowerRangeRequestMessage(),
                    _viewModelInternal.RangeSettings,
                    response => {
                        ReadMeasureSettings();
                    });
            });
            
            _dtmOperation.Start(dtmOperation, DtmOperationExecutionType.ParalelNotAbortableWithMessages);
        }

        /// <summary>
        /// Follows the same confirm, send and re-read flow as SetPvLowerRange, but with the
        /// upper-range request.
        /// </summary>
        public void SetPvUpperRange()
        {
            var dtmOperation = new DtmOperation("SetPvUpperRange", context => {
                
                MessageBoxResult msgBoxResult = _uiComponent.FrameUi.ShowMessageBox("Вы уверены что хотите осуществить данное действие?", "Внимание", MessageBoxButton.YesNo);
                if (msgBoxResult == MessageBoxResult.No)
                    return;
                
                this.StartSendOperation<object, SetPvUpperRangeResponseMessage>(
                    "ExecuteSetPvUpperRange",
                    "Установить максимум диапазона",
                    new SetPvUpperRangeRequestMessage(),
                    _viewModelInternal.RangeSettings,
                    response => {
                        ReadMeasureSettings();
                    });
            });
            
            _dtmOperation.Start(dtmOperation, DtmOperationExecutionType.ParalelNotAbortableWithMessages);
        }

        /// <summary>
        /// The confirmation text warns that the sensor's allowed range is bypassed. After a Yes,
        /// the lower and upper values are taken from the MeasureSettings inputs and sent together
        /// in one request.
        /// </summary>
        public void SetRangeForcely()
        {
            var dtmOperation = new DtmOperation("SetRangeForcely", context => {
                
                MessageBoxResult msgBoxResult = _uiComponent.FrameUi.ShowMessageBox("Вы уверены что хотите принудительно установить диапазон измерения устройства?\nДанный метод игнорирует разрешенный диапазон из параметров сенсора.", "Внимание", MessageBoxButton.YesNo);
                if (msgBoxResult == MessageBoxResult.No)
                    return;

                // Read after confirmation, so the values typed while the dialog was open are the
                // ones sent. MeasureSettings must have been read beforehand, because Release sets
                // these parameters to null.
                var parameters = _viewModelInternal.MeasureSettings.DeviceParameters;

                this.StartSendOperation<object, WriteRangeForcelyResponseMessage>(
                    "StartSetRangeForcely",
                    "Установить диапазон измерения принудительно",
                    new WriteRangeForcelyRequestMessage(parameters.PvLowerValueInput.Value, parameters.PvUpperValueInput.Value),
                    _viewModelInternal.RangeSettings,
                    response => {
                        ReadMeasureSettings();
                    });
            });
            
            _dtmOperation.Start(dtmOperation, DtmOperationExecutionType.ParalelNotAbortableWithMessages);
        }

        /// <summary>
        /// Replaces MeasureSettings.DeviceParameters with the object from the response and then
        /// attaches validators to its lower and upper inputs. Each validator looks up the other
        /// bound through _viewModelInternal when it runs, so it compares against the value
        /// currently entered, not the one read. For example, with an upper of 100 a lower of 100 is
        /// rejected and 99.5 passes; with a lower of 0 an upper of 0 is rejected.
        /// </summary>
        public void ReadMeasureSettings()
        {
            this.StartSendOperation<MelvizaMeasureSettings, ReadMeasureSettingsResponseMessage>(
                "ReadMeasureSettings",
                "Считать настройки измерения",
                new ReadMeasureSettingsRequestMessage(),
                _viewModelInternal.MeasureSettings,
                response =>
                {
                    _viewModelInternal.MeasureSettings.DeviceParameters = response.MeasureSettings;

                    // Validators are attached after every replacement, both here and in
                    // WriteMeasureSettings, so each new parameters object taken from a response
                    // carries them.
                    _viewModelInternal.MeasureSettings.DeviceParameters.PvLowerValueInput.SetValidator(value =>
                    {
                        // Equal values fail as well: the lower bound must be strictly below the
                        // upper one.
                        if (value >= _viewModelInternal.MeasureSettings.DeviceParameters.PvUpperValueInput.Value)
                            return "Минимум диапазона не может быть больше либо равным максимуму.";
                        return null;
                    });

                    _viewModelInternal.MeasureSettings.DeviceParameters.PvUpperValueInput.SetValidator(value =>
                    {
                        if (value <= _viewModelInternal.MeasureSettings.DeviceParameters.PvLowerValueInput.Value)
                            return "Максимум диапазона не может быть меньше либо равным минимуму.";
                        return null;
                    });
                });
        }

        /// <summary>
        /// Sends the whole MeasureSettings parameters object, shows NewMeasureSettings from the
        /// response and attaches the same pair of range validators as ReadMeasureSettings. The two
        /// copies of the validator code have to be kept in step.
        /// </summary>
        public void WriteMeasureSettings()
        {
            this.StartSendOperation<MelvizaMeasureSettings, WriteMeasureSettingsResponseMessage>(
                "WriteMeasureSettings",
                "Записать настройки измерения",
                new WriteMeasureSettingsRequestMessage(_viewModelInternal.MeasureSettings.DeviceParameters),
                _viewModelInternal.MeasureSettings,
                response =>
                {
                    _viewModelInternal.MeasureSettings.DeviceParameters = response.NewMeasureSettings;

                    _viewModelInternal.MeasureSettings.DeviceParameters.PvLowerValueInput.SetValidator(value =>
                    {
                        if (value >= _viewModelInternal.MeasureSettings.DeviceParameters.PvUpperValueInput.Value)
                            return "Минимум диапазона не может быть больше либо равным максимуму.";
                        return null;
                    });

                    _viewModelInternal.MeasureSettings.DeviceParameters.PvUpperValueInput.SetValidator(value =>
                    {
                        if (value <= _viewModelInternal.MeasureSettings.DeviceParameters.PvLowerValueInput.Value)
                            return "Максимум диапазона не может быть меньше либо равным минимуму.";
                        return null;
                    });
                });
        }

        /// <summary>
        /// Sends only RecalculationUnitCode from the view model. After the device answers, the
        /// returned code is shown at once, and then ReadMeasureSettings and ReadMeasure are both
        /// started. That read replaces the whole MeasureSettings parameters object, including the
        /// code just set.
        /// </summary>
        public void WriteUnitCode()
        {
            this.StartSendOperation<MelvizaMeasureSettings, WriteUnitCodeResponseMessage>(
                "WriteUnitCode",
                "Записать единицу измерения СИ",
                new WriteUnitCodeRequestMessage(_viewModelInternal.MeasureSettings.DeviceParameters.RecalculationUnitCode),
                _viewModelInternal.MeasureSettings,
                response =>
                {
                    _viewModelInternal.MeasureSettings.DeviceParameters.RecalculationUnitCode = response.NewUnitCode;

                    ReadMeasureSettings();
                    ReadMeasure();
                });
        }
        #endregion

        #region AlarmLevelSettings

        /// <summary>
        /// Sends the caller's value rather than the CurrentLoopValue input, and stores nothing from
        /// the response. CurrentLoopValue is passed only as the section the operation concerns.
        /// </summary>
        public void SetCurrentLoopValue(float currentLoopValue)
        {
            this.StartSendOperation<FloatInput, SetCurrentLoopValueResponseMessage>(
                "SetCurrentLoopValue",
                "Установить значение токовой петли",
                new SetCurrentLoopValueRequestMessage(currentLoopValue),
                _viewModelInternal.CurrentLoopValue);
        }
        /// <summary>
        /// Replaces the AlarmLevelSettings parameters and attaches a range check to
        /// HighAlarmCurrentInput. Both ends are inclusive: 21.5 and 23.0 pass, while 21.4 and 23.1
        /// are rejected.
        /// </summary>
        public void ReadAlarmLevelSettings()
        {
            this.StartSendOperation<MelvizaAlarmLevelSettings, ReadAlarmSettingsResponseMessage>(
                "ReadAlarmLevelSetting",
                "Считать настройки уровня сигнала ошибки",
                new ReadAlarmSettingsRequestMessage(),
                _viewModelInternal.AlarmLevelSettings,
                response =>
                {
                    _viewModelInternal.AlarmLevelSettings.DeviceParameters = response.AlarmLevelSettings;

                    _viewModelInternal.AlarmLevelSettings.DeviceParameters.HighAlarmCurrentInput.SetValidator(value =>
                    {
                        if (value < 21.5f || value > 23.0f)
                        {
                            return "Значение тока не может быть менее 21.5 мА или более 23 мА.";
                        }
                        return null;
                    });
                });
        }

        /// <summary>
        /// Writes the whole AlarmLevelSettings object, then shows NewAlarmLevelSettings and
        /// attaches the same HighAlarmCurrentInput check again. That check duplicates the one in
        /// ReadAlarmLevelSettings, so both copies have to change together.
        /// </summary>
        public void WriteAlarmLevelSettings()
        {
            this.StartSendOperation<MelvizaAlarmLevelSettings, WriteAlarmLevelSettingsResponseMessage>(
                "WriteAlarmLevelSetting",
                "Записать настройки уровня сигнала ошибки",
                new WriteAlarmLevelSettingsRequestMessage(_viewModelInternal.AlarmLevelSettings.DeviceParameters),
                _viewModelInternal.AlarmLevelSettings,
                response =>
                {
                    _viewModelInternal.AlarmLevelSettings.DeviceParameters = response.NewAlarmLevelSettings;

                    _viewModelInternal.AlarmLevelSettings.DeviceParameters.HighAlarmCurrentInput.SetValidator(value =>
                    {
                        if (value < 21.5f || value > 23.0f)
                        {
                            return "Значение тока не может быть менее 21.5 мА или более 23 мА.";
                        }
                        return null;
                    });
                });
        }
        #endregion

        #region CurrentLoopFilter
        /// <summary>
        /// The response carries a bare value, so a new ByteInput is built around it and the limit
        /// is attached to that object. 160 passes and 161 is rejected; the check has no lower
        /// limit.
        /// </summary>
        public void ReadCurrentLoopFilter()
        {
            this.StartSendOperation<ByteInput, ReadCurrentLoopFilterResponseMessage>(
                "ReadCurrentLoopFilter",
                "Считать значение фильтра токовой петли",
                new ReadCurrentLoopFilterRequestMessage(),
                _viewModelInternal.CurrentLoopFilter,
                response =>
                {
                    _viewModelInternal.CurrentLoopFilter.DeviceParameters = new ByteInput
                    {
                        Value = response.CurrentLoopFilterValue
                    };

                    _viewModelInternal.CurrentLoopFilter.DeviceParameters.SetValidator(value =>
                    {
                        if (value > 160)
                        {
                            return "Значение фильтра токовой петли не может быть больше 160.";
                        }
                        return null;
                    });
                });
        }

        /// <summary>
        /// Sends only the ByteInput value, then rebuilds the input from NewCurrentLoopFilterValue
        /// with the same limit, so the value shown is the one the device returns.
        /// </summary>
        public void WriteCurrentLoopFilter()
        {
            this.StartSendOperation<ByteInput, WriteCurrentLoopFilterResponseMessage>(
                "WriteCurrentLoopFilter",
                "Записать значение фильтра токовой петли",
                new WriteCurrentLoopFilterRequestMessage(_viewModelInternal.CurrentLoopFilter.DeviceParameters.Value),
                _viewModelInternal.CurrentLoopFilter,
                response =>
                {
                    _viewModelInternal.CurrentLoopFilter.DeviceParameters = new ByteInput
                    {
                        Value = response.NewCurrentLoopFilterValue
                    };

                    _viewModelInternal.CurrentLoopFilter.DeviceParameters.SetValidator(value =>
                    {
                        if (value > 160)
                        {
                            return "Значение фильтра токовой петли не может быть больше 160.";
                        }
                        return null;
                    });
                });
        }
        #endregion



        /// <summary>
        /// Sends the AssemblyNumberInput value and writes the number the device returns back into
        /// the same input, keeping the existing AdditionalDeviceSettings parameters object. That
        /// object must therefore be non-null.
        /// </summary>
        public void WriteAssemblyNumber()
        {
            this.StartSendOperation<AdditionalDeviceSettings, WriteAssemblyNumberResponseMessage>(
                "WriteAssemblyNumber",
                "Записать номер сборки",
                new WriteAssemblyNumberRequestMessage(_viewModelInternal.AdditionalDeviceSettings.DeviceParameters.AssemblyNumberInput.Value),
                _viewModelInternal.AdditionalDeviceSettings, 
                response =>
                {
                    _viewModelInternal.AdditionalDeviceSettings.DeviceParameters.AssemblyNumberInput.Value = response.NewAssemblyNumber;
                });
        }

        /// <summary>
        /// Sends PollingAddressToWrite and replaces it with the address the device reports, again
        /// writing into the existing parameters object.
        /// </summary>
        public void WritePollingAddress()
        {
            this.StartSendOperation<AdditionalDeviceSettings, WritePollingAddressResponseMessage>(
                "WritePollingAddress",
                "Записать адрес опроса",
                new WritePollingAddressRequestMessage(_viewModelInternal.AdditionalDeviceSettings.DeviceParameters.PollingAddressToWrite),
                _viewModelInternal.AdditionalDeviceSettings, 
                response =>
                {
                    _viewModelInternal.AdditionalDeviceSettings.DeviceParameters.PollingAddressToWrite = response.NewPollingAddress;
                });
        }
        
        /// <summary>
        /// Sends the entered password and stores only the write-protection flag the device reports,
        /// in IsPasswordEnabled; the Password input itself is left unchanged. PasswordSettings is
        /// not among the sections Release clears.
        /// </summary>
        public void WritePassword()
        {
            this.StartSendOperation<PasswordSettings, WritePasswordResponseMessage>(
                "WritePassword",
                "Записать пароль",
                new WritePasswordRequestMessage(_viewModelInternal.PasswordSettings.DeviceParameters.Password.Value),
                _viewModelInternal.PasswordSettings, 
                response =>
                {
                    _viewModelInternal.PasswordSettings.DeviceParameters.IsPasswordEnabled = response.IsWriteProtectionEnabled;
                });
        }

        /// <summary>
        /// Reads the same flag that WritePassword gets back, so both methods leave
        /// IsPasswordEnabled equal to what the device reports.
        /// </summary>
        public void ReadWriteProtectionStatus()
        {
            this.StartSendOperation<PasswordSettings, ReadWriteProtectionStatusResponseMessage>(
                "ReadWriteProtectionStatus",
                "Считать статус защиты от записи",
                new ReadWriteProtectionStatusRequestMessage(),
                _viewModelInternal.PasswordSettings, 
                response =>
                {
                    _viewModelInternal.PasswordSettings.DeviceParameters.IsPasswordEnabled = response.IsWriteProtectionEnabled;
                });
        }

        /// <summary>
        /// Reboot and factory reset report through RebootAndReset and refresh no local
        /// data. Values already shown stay as they were until they are read again.
        /// </summary>
        public void RebootDevice()
        {
            this.StartSendOperation<object, RebootDeviceResponseMessage>(
                "RebootDevice",
                "Перезагрузить устройство",
                new RebootDeviceRequestMessage(),
                _viewModelInternal.RebootAndReset);
        }
        
        public void ResetDeviceToFactory()
        {
            this.StartSendOperation<object, ResetDeviceToFactoryResponseMessage>(
                "ResetDeviceToFactory",
                "Сбросить устройство до заводских настроек",
                new ResetDeviceToFactoryRequestMessage(),
                _viewModelInternal.RebootAndReset);
        }
    
        /// <summary>
        /// Replaces the AdditionalDeviceStatus parameters with the object from the response; no
        /// validator is attached.
        /// </summary>
        public void ReadAdditionalDeviceStatus()
        {
            this.StartSendOperation<AdditionalDeviceStatus, ReadAdditionalDeviceStatusResponseMessage>(
                "ReadAdditionalDeviceStatus",
                "Считать дополнительные статусы устройства",
                new ReadAdditionalDeviceStatusRequestMessage(),
                _viewModelInternal.AdditionalDeviceStatus,
                response =>
                {
                    _viewModelInternal.AdditionalDeviceStatus.DeviceParameters = response.AdditionalDeviceStatus;
                });
        }

        /// <summary>
        /// Replaces the PeakDetectorStatus parameters with the status the device returns.
        /// </summary>
        public void ReadPeakDetector()
        {
            this.StartSendOperation<PeakDetectorStatus, ReadPeakDetectorResponseMessage>(
                "ReadPeakDetector",
                "Считать пиковый детектор",
                new ReadPeakDetectorRequestMessage(),
                _viewModelInternal.PeakDetectorStatus,
                response =>
                {
                    _viewModelInternal.PeakDetectorStatus.DeviceParameters = response.PeakDetectorStatus;
                });      
        }

        /// <summary>
        /// The reset response carries a detector status, which replaces the one shown, so no
        /// separate ReadPeakDetector call follows.
        /// </summary>
        public void ResetPeakDetector()
        {
            this.StartSendOperation<PeakDetectorStatus, ResetPeakDetectorResponseMessage>(
                "ResetPeakDetector",
                "Сбросить пиковый детектор",
                new ResetPeakDetectorRequestMessage(),
                _viewModelInternal.PeakDetectorStatus,
                response =>
                {
                    _viewModelInternal.PeakDetectorStatus.DeviceParameters = response.PeakDetectorStatus;
                });   
        }
    
        #endregion

        #region Trims

        /// <summary>
        /// Picks the section by trim type, each with its own operation name: Zero goes to
        /// ZeroTrimSettings and Span goes to ScaleTrimSettings. The request carries the trim type
        /// as well. Any other TrimType value throws ArgumentOutOfRangeException before an operation
        /// is started.
        /// </summary>
        public void ReadTrimSettings(TrimType trimType)
        {
            switch (trimType)
            {
                case TrimType.Zero:
                    this.StartSendOperation<TrimSettings, ReadTrimSettingsResponseMessage>(
                        "ReadZeroTrimSettings",
                        "Считать настройки подстройки ноля",
                        new ReadTrimSettingsRequestMessage(trimType),
                        _viewModelInternal.ZeroTrimSettings,
                        response =>
                        {
                            _viewModelInternal.ZeroTrimSettings.DeviceParameters = response.TrimSettings;
                        });
                    break;
                case TrimType.Span:
                    this.StartSendOperation<TrimSettings, ReadTrimSettingsResponseMessage>(
                        "ReadScaleTrimSettings",
                        "Считать настройки подстройки шкалы",
                        new ReadTrimSettingsRequestMessage(trimType),
                        _viewModelInternal.ScaleTrimSettings,
                        response =>
                        {
                            _viewModelInternal.ScaleTrimSettings.DeviceParameters = response.TrimSettings;
                        });
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(trimType));
            }
        }

        /// <summary>
        /// Sends the trim type together with the requested activation flag. From the response it
        /// sets only IsActive, on the existing parameters object, so the matching ReadTrimSettings
        /// must have filled that section first, since Release sets both trim sections to null. Span
        /// again maps to ScaleTrimSettings, and any other value throws before anything is sent.
        /// </summary>
        public void WriteTrimSettings(TrimType trimType, bool activateStatus)
        {
            switch (trimType)
            {
                case TrimType.Zero:
                    this.StartSendOperation<TrimSettings, WriteTrimSettingsResponseMessage>(
                        "WriteZeroTrimSettings",
                        "Записать настройки подстройки ноля",
                        new WriteTrimSettingsRequestMessage(trimType, activateStatus),
                        _viewModelInternal.ZeroTrimSettings,
                        response =>
                        {
                            _viewModelInternal.ZeroTrimSettings.DeviceParameters.IsActive = response.ActivateStatus;
                        });
                    break;
                case TrimType.Span:
                    this.StartSendOperation<TrimSettings, WriteTrimSettingsResponseMessage>(
                        "WriteScaleTrimSettings",
                        "Записать настройки подстройки шкалы",
                        new WriteTrimSettingsRequestMessage(trimType, activateStatus),
                        _viewModelInternal.ScaleTrimSettings,
                        response =>
                        {
                            _viewModelInternal.ScaleTrimSettings.DeviceParameters.IsActive = response.ActivateStatus;
                        });
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(trimType));
            }
        }

        #endregion
    }
}
