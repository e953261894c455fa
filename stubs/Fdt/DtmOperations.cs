// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

namespace Fdt.Dtm.CommonComponent.Contract.DtmOperations
{
    public enum DtmOperationExecutionType
    {
        Asynchronous,
        Exclusive,
        ExternalAndEvented,
        ParalelNotAbortableWithMessages,
        Serialized,
        Single,
        SingleParallelExecution,
        SyncronousNotAbortable,
        UnSerialized
    }

    public enum DtmOperationThreadType
    {
        MessageHandler,
        UiThread
    }

    public interface IDtmOperationController
    {
        void Start(DtmOperation operation, DtmOperationExecutionType executionType);
        void Start(DtmOperation operation, DtmOperationExecutionType executionType, DtmOperationThreadType threadType);
        void Start(string group, DtmOperation operation, DtmOperationExecutionType executionType);
        void Start(string group, DtmOperation operation, DtmOperationExecutionType executionType, DtmOperationThreadType threadType);
        void WaitAll(string group);
        void WaitAll(Func<string, bool> predicate);
        void CancelAll(string group);
    }
}

namespace Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations
{
    public class DtmOperationContext
    {
    }

    public class DtmOperationCancellationToken
    {
        private volatile bool _isCancellationRequested;

        internal DtmOperationCancellationToken()
        {
        }

        public bool IsCancellationRequested => _isCancellationRequested;

        public void ThrowIfCancellationRequested()
        {
            if (_isCancellationRequested)
            {
                throw new FdtOperationCancelledException("The operation was cancelled.");
            }
        }

        internal void Cancel()
        {
            _isCancellationRequested = true;
        }
    }

    /// <summary>
    /// An asynchronous operation. A DtmOperationController runs the body; End waits for the
    /// operation to complete and rethrows the exception the body failed with.
    /// </summary>
    public class DtmOperation : IAsyncResult
    {
        private readonly Action<DtmOperationContext, DtmOperationCancellationToken> _body;
        private readonly AsyncCallback _callback;
        private readonly ManualResetEvent _completedEvent = new ManualResetEvent(false);
        private readonly object _sync = new object();
        private ExceptionDispatchInfo _failure;
        private volatile bool _isCompleted;
        private int _started;

        public DtmOperation(string name, Action<DtmOperationContext> body)
            : this(name, body, null, null)
        {
        }

        public DtmOperation(string name, Action<DtmOperationContext> body, AsyncCallback callback)
            : this(name, body, callback, null)
        {
        }

        public DtmOperation(string name, Action<DtmOperationContext> body, AsyncCallback callback, object asyncState)
            : this(name, callback, asyncState)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            _body = (context, cancellationToken) => body(context);
        }

        public DtmOperation(string name, Action<DtmOperationContext, DtmOperationCancellationToken> body)
            : this(name, (AsyncCallback)null, null)
        {
            _body = body ?? throw new ArgumentNullException(nameof(body));
        }

        // For derived operations, which supply the body by overriding Run.
        protected DtmOperation(string name, AsyncCallback callback, object asyncState)
        {
            Name = name;
            _callback = callback;
            AsyncState = asyncState;
        }

        public string Name { get; }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle => _completedEvent;

        public bool IsCompleted => _isCompleted;

        public bool CompletedSynchronously => false;

        internal DtmOperationCancellationToken CancellationToken { get; } = new DtmOperationCancellationToken();

        /// <summary>
        /// Waits until the operation has completed, then rethrows the exception it failed with,
        /// keeping the original exception object and its stack trace.
        /// </summary>
        public static void End(IAsyncResult asyncResult)
        {
            DtmOperation operation = FromAsyncResult(asyncResult);
            operation._completedEvent.WaitOne();
            operation._failure?.Throw();
        }

        /// <summary>
        /// Requests cancellation. The body sees it through its cancellation token; the operation
        /// still completes only when the body returns.
        /// </summary>
        public static void Cancel(IAsyncResult asyncResult)
        {
            FromAsyncResult(asyncResult).CancellationToken.Cancel();
        }

        internal static DtmOperation FromAsyncResult(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException(nameof(asyncResult));
            }

            if (!(asyncResult is DtmOperation operation))
            {
                throw new ArgumentException("The IAsyncResult was not returned by a DtmOperation.", nameof(asyncResult));
            }

            return operation;
        }

        // False if the operation was started before.
        internal bool MarkStarted()
        {
            return Interlocked.Exchange(ref _started, 1) == 0;
        }

        /// <summary>
        /// Runs the body on the calling thread. An exception from the body completes the operation
        /// with that exception; an exception from the completion callback reaches the caller.
        /// </summary>
        internal void Execute()
        {
            Exception failure = null;
            bool completes;
            try
            {
                completes = Run(new DtmOperationContext(), CancellationToken);
            }
            catch (Exception ex)
            {
                failure = ex;
                completes = true;
            }

            if (completes)
            {
                TryComplete(failure, null);
            }
        }

        // Runs the body. Returns true if the operation is complete when the body returns.
        protected virtual bool Run(DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
        {
            _body(context, cancellationToken);
            return true;
        }

        /// <summary>
        /// Completes the operation once: stores the result (storeResult) or the failure, signals
        /// the wait handle and then invokes the callback. Later calls do nothing and return false.
        /// </summary>
        protected bool TryComplete(Exception exception, Action storeResult)
        {
            lock (_sync)
            {
                if (_isCompleted)
                {
                    return false;
                }

                storeResult?.Invoke();
                if (exception != null)
                {
                    _failure = ExceptionDispatchInfo.Capture(exception);
                }

                _isCompleted = true;
                _completedEvent.Set();
            }

            _callback?.Invoke(this);
            return true;
        }
    }

    public class DtmOperation<T> : DtmOperation
    {
        private readonly Func<DtmOperationContext, DtmOperationCancellationToken, T> _function;
        private T _result;

        public DtmOperation(string name, Func<DtmOperationContext, T> function)
            : this(name, function, null, null)
        {
        }

        public DtmOperation(string name, Func<DtmOperationContext, T> function, AsyncCallback callback, object asyncState)
            : base(name, callback, asyncState)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }

            _function = (context, cancellationToken) => function(context);
        }

        public DtmOperation(string name, Func<DtmOperationContext, DtmOperationCancellationToken, T> function, AsyncCallback callback, object asyncState)
            : base(name, callback, asyncState)
        {
            _function = function ?? throw new ArgumentNullException(nameof(function));
        }

        protected DtmOperation(string name, AsyncCallback callback, object asyncState)
            : base(name, callback, asyncState)
        {
        }

        /// <summary>
        /// Waits until the operation has completed, rethrows the exception it failed with, or
        /// returns its result.
        /// </summary>
        public static new T End(IAsyncResult asyncResult)
        {
            if (!(FromAsyncResult(asyncResult) is DtmOperation<T> operation))
            {
                throw new ArgumentException("The operation does not produce a " + typeof(T).Name + ".", nameof(asyncResult));
            }

            DtmOperation.End(operation);
            return operation._result;
        }

        protected override bool Run(DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
        {
            _result = _function(context, cancellationToken);
            return true;
        }

        protected bool TryCompleteWithResult(T result)
        {
            return TryComplete(null, () => _result = result);
        }
    }

    /// <summary>
    /// An operation whose body does not complete it: it completes on the first call of SetResult,
    /// SetException or SetCancelled, or when the body throws before that.
    /// </summary>
    public class ManualDtmOperation<T> : DtmOperation<T>
    {
        private readonly Action<ManualDtmOperation<T>, DtmOperationCancellationToken> _body;

        public ManualDtmOperation(string name, Action<ManualDtmOperation<T>, DtmOperationCancellationToken> body, AsyncCallback callback, object asyncState)
            : base(name, callback, asyncState)
        {
            _body = body ?? throw new ArgumentNullException(nameof(body));
        }

        public void SetResult(T result)
        {
            TryCompleteWithResult(result);
        }

        public void SetException(Exception exception)
        {
            TryComplete(exception ?? throw new ArgumentNullException(nameof(exception)), null);
        }

        public void SetCancelled(string message)
        {
            TryComplete(new FdtOperationCancelledException(message), null);
        }

        protected override bool Run(DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
        {
            _body(this, cancellationToken);
            return false;
        }
    }

    /// <summary>
    /// Runs operations, each on a thread of its own (SyncronousNotAbortable ones inline, before
    /// Start returns), and tracks them by group until they complete. Execution and thread types
    /// do not serialize anything. Waits skip the operation the calling thread is running.
    /// </summary>
    public class DtmOperationController : IDtmOperationController
    {
        [ThreadStatic]
        private static DtmOperation _currentOperation;

        private readonly object _sync = new object();
        private readonly List<KeyValuePair<string, DtmOperation>> _running = new List<KeyValuePair<string, DtmOperation>>();

        public void Start(DtmOperation operation, DtmOperationExecutionType executionType)
        {
            Start(null, operation, executionType, DtmOperationThreadType.MessageHandler);
        }

        public void Start(DtmOperation operation, DtmOperationExecutionType executionType, DtmOperationThreadType threadType)
        {
            Start(null, operation, executionType, threadType);
        }

        public void Start(string group, DtmOperation operation, DtmOperationExecutionType executionType)
        {
            Start(group, operation, executionType, DtmOperationThreadType.MessageHandler);
        }

        public void Start(string group, DtmOperation operation, DtmOperationExecutionType executionType, DtmOperationThreadType threadType)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            if (!operation.MarkStarted())
            {
                throw new InvalidOperationException("The operation '" + operation.Name + "' has already been started.");
            }

            lock (_sync)
            {
                _running.RemoveAll(entry => entry.Value.IsCompleted);
                _running.Add(new KeyValuePair<string, DtmOperation>(group, operation));
            }

            if (executionType == DtmOperationExecutionType.SyncronousNotAbortable)
            {
                Execute(operation);
                return;
            }

            var thread = new Thread(() => Execute(operation))
            {
                IsBackground = true,
                Name = operation.Name
            };
            thread.Start();
        }

        /// <summary>
        /// Waits for the running operations of the group (null: those started without a group).
        /// </summary>
        public void WaitAll(string group)
        {
            WaitAll(name => string.Equals(name, group, StringComparison.Ordinal));
        }

        /// <summary>
        /// Waits until no running operation whose group satisfies the predicate is left, including
        /// operations started while waiting.
        /// </summary>
        public void WaitAll(Func<string, bool> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            DtmOperation current = _currentOperation;
            while (true)
            {
                List<DtmOperation> pending = Snapshot()
                    .Where(entry => entry.Value != current && predicate(entry.Key))
                    .Select(entry => entry.Value)
                    .ToList();
                if (pending.Count == 0)
                {
                    return;
                }

                foreach (DtmOperation operation in pending)
                {
                    operation.AsyncWaitHandle.WaitOne();
                }
            }
        }

        public void CancelAll(string group)
        {
            foreach (KeyValuePair<string, DtmOperation> entry in Snapshot())
            {
                if (string.Equals(entry.Key, group, StringComparison.Ordinal))
                {
                    DtmOperation.Cancel(entry.Value);
                }
            }
        }

        private static void Execute(DtmOperation operation)
        {
            DtmOperation previous = _currentOperation;
            _currentOperation = operation;
            try
            {
                operation.Execute();
            }
            finally
            {
                _currentOperation = previous;
            }
        }

        private List<KeyValuePair<string, DtmOperation>> Snapshot()
        {
            lock (_sync)
            {
                _running.RemoveAll(entry => entry.Value.IsCompleted);
                return new List<KeyValuePair<string, DtmOperation>>(_running);
            }
        }
    }
}
