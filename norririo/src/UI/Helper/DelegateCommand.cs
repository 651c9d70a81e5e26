/*
 * Adapts delegates to ICommand. Execute calls the stored action, and CanExecute asks the optional
 * predicate.
 */
using System;
using System.Windows.Input;

namespace norririo.UI.Helper
{
    // <summary>
    // Helper for simple commands
    // </summary>
    public class DelegateCommand : ICommand
    {
        #region Fields

        readonly Predicate<object> _canExecute;
        readonly Action<object> _execute;

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the two-argument constructor with no predicate, so the command can run for any
        /// parameter.
        /// </summary>
        public DelegateCommand(Action<object> execute) : this(execute, null)
        {
            _execute = execute;
        }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion

        #region Public Methods

        public bool CanExecute(object parameter)
        {
            // Without a predicate the command is always enabled.
            if (_canExecute == null)
            {
                return true;
            }

            return _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
