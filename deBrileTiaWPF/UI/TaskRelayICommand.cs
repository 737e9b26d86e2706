using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;

namespace de.BrileTia.Core.UI
{
    /// <summary>A command whose action runs on a task, off the UI thread; it gets the UI dispatcher.</summary>
    public class TaskRelayICommand : ICommand
    {
        private readonly Predicate<object> canExecute;
        private readonly Action<object, Dispatcher> execute;

        public TaskRelayICommand(Predicate<object> canExecute, Action<object, Dispatcher> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            var dispatcher = Dispatcher.CurrentDispatcher;
            Task.Run(() => execute(parameter, dispatcher));
        }
    }
}
