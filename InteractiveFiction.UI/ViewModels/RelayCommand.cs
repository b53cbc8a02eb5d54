using System;
using System.Windows.Input;

namespace InteractiveFiction.UI.ViewModels
{
    /// <summary>
    /// A command that runs the action it was given.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            _execute = execute;
        }

        // The command can always run, so this never fires.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
