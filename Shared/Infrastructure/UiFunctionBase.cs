/*
 * Abstract base that connects a derived DTM user interface to the framework's asynchronous
 * lifecycle. BeginInitialize caches the services of the passed component, then runs an operation
 * that subscribes to DTM-specific events and calls the Initialize hook. BeginClose runs an
 * operation that unsubscribes and calls the Close hook. Each incoming event batch is started as
 * its own asynchronous operation on the message-handler thread type, where ProcessDtmEvents
 * handles it. Derived classes supply the control through CreateUserInterface.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;

namespace Shared.Infrastructure
{
    public abstract class UiFunctionBase : IUserInterfaceFunction
    {
        #region Fields

        /// <summary>
        /// Used until a caller sets a non-empty label.
        /// </summary>
        private string _dtmSystemGuiLabel = "Default system gui label";

        #endregion

        #region Properties

        public string DtmSystemGuiLabel
        {
            get { return _dtmSystemGuiLabel; }
            set
            {
                // Both null and empty strings throw ArgumentNullException, so the label is never
                // empty.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("DtmSystemGuiLabel");
                }

                _dtmSystemGuiLabel = value;
            }
        }
        /// <summary>
        /// Fixed value: this base always reports system operation mode.
        /// </summary>
        public UiOperationMode OperationMode { get { return UiOperationMode.System; } }

        #endregion

        #region Service functions

        /// <summary>
        /// These service fields are null until BeginInitialize assigns them from the component, so
        /// neither derived code nor DtmSpecificEventOccured may use them earlier.
        /// </summary>
        protected IUserInterfaceFunctionComponent _uiComponent;
        protected IDtmUiMessaging _dtmUiMessaging;
        protected IDtmOperationController _dtmOperation;
        protected IDtmLogger _logger;
        protected IUserInterfaceFunctionController _function;

        protected abstract object CreateUserInterface();

        /// <summary>
        /// Handler for DtmUiMessaging. It only wraps the batch in an operation and starts it, so
        /// ProcessDtmEvents runs later and not inside the event raise.
        /// </summary>
        private void DtmSpecificEventOccured(FdtList<DtmEventMessage> eventMessages)
        {
            var dtmOperation = new DtmOperation("ProcessDtmEvents",
                                                context => ProcessDtmEvents(eventMessages));
            _dtmOperation.Start(dtmOperation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.MessageHandler);
        }

        #endregion

        #region IUserInterfaceFunction implementation

        public IAsyncResult BeginInitialize(
            IUserInterfaceFunctionComponent userInterfaceFunctionComponent,
            ProgressCallback progress,
            AsyncCallback callback,
            object asyncState)
        {
            // The services are cached before the operation is built because both the operation
            // body and later calls rely on them.
            _uiComponent = userInterfaceFunctionComponent;
            _dtmUiMessaging = _uiComponent.DtmUiMessaging;
            _dtmOperation = _uiComponent.DtmOperation;
            _logger = _uiComponent.Logger;
            _function = _uiComponent.Function;

            var operation = new DtmOperation("UiFunction.BeginInitialize", context =>
            {
                // Because the subscription happens inside the operation, no event batch reaches
                // ProcessDtmEvents before the operation runs and Initialize starts.
                _dtmUiMessaging.DtmSpecificEventOccured += DtmSpecificEventOccured;
                Initialize();
            }, callback, asyncState);
            _dtmOperation.Start(operation, Fdt.Dtm.CommonComponent.Contract.DtmOperations.DtmOperationExecutionType.Asynchronous);
            return operation;
        }

        /// <summary>
        ///     Вызывает end метод для begin initialize и выполняет завершающие операции
        /// </summary>
        public void EndInitialize(IAsyncResult asyncResult)
        {
            // Ends the operation started by BeginInitialize; pass the IAsyncResult that method
            // returned.
            DtmOperation.End(asyncResult);
        }

        /// <summary>
        ///     Вызывает end метод для begin close и выполняет завершающие операции по закрытию
        /// </summary>
        public void EndClose(IAsyncResult asyncResult)
        {
            DtmOperation.End(asyncResult);
        }

        public virtual void ControlLoaded()
        {
        }

        /// <summary>
        /// Requires a prior BeginInitialize, because _uiComponent is read both when starting the
        /// operation and inside it, and it would be null otherwise.
        /// </summary>
        public IAsyncResult BeginClose(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            var operation = new DtmOperation("UiFunction.Close", context =>
            {
                // Removing the same method group undoes the subscription made in BeginInitialize,
                // so no further event batches are queued.
                _uiComponent.DtmUiMessaging.DtmSpecificEventOccured -= DtmSpecificEventOccured;
                Close();
            },
                                               callback,
                                               asyncState);
            _uiComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous);
            return operation;
        }

        /// <summary>
        ///     Освобождает ресурсы
        /// </summary>
        public virtual void Release()
        {
        }

        /// <summary>
        ///     Возвращает UI функции
        /// </summary>
        public object CreateControl()
        {
            return CreateUserInterface();
        }

        /// <summary>
        ///     Вызывается после инициализации UI
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        ///     Обрабатывает события от Dtm
        /// </summary>
        protected virtual void ProcessDtmEvents(FdtList<DtmEventMessage> eventMessages)
        {
        }

        /// <summary>
        ///     Обработчик события закрытия UI,
        ///     данный метод должен обеспечить освобождение ресурсов,
        ///     инициализированных в Initialize
        /// </summary>
        protected virtual void Close()
        {
        }

        /// <summary>
        /// These three members are not virtual and have empty bodies, so standard actions, custom
        /// actions and deadlock notifications are accepted without effect.
        /// </summary>
        public void InvokeStandardAction(StandardActionId action)
        {
        }

        public void InvokeCustomAction(int actionId)
        {
        }

        public void PossibleDeadlockDetected(DtmDiagnosticInformation diagnosticInformation)
        {
        }
        #endregion
    }
}
