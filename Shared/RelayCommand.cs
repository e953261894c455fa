/*
 * Wraps an action as an ICommand that can always run, so controls bound to it stay enabled.
 */
using System;
using System.Windows.Input;

namespace Shared
{
    /// <summary>
    /// A command that is always enabled and runs the given action.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            // A null action is rejected here, so Execute can call it without a check.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// Handlers are dropped because CanExecute never changes, so no subscriber is ever
        /// notified.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Exceptions from the action reach the caller.
            _execute(parameter);
        }
    }
}
