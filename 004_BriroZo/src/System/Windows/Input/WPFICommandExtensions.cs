using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace System.Windows.Input
{
    public static class ICommandExtensions
    {
        /// <summary>
        /// Execute runs only when CanExecute returns true for the same parameter.
        /// </summary>
        public static bool TryExecute(this ICommand command, object parameter = null)
        {
            if (!command.CanExecute(parameter))
                return false;

            command.Execute(parameter);
            return true;
        }
    }

    public static class RoutedCommandExtensions
    {

        /// <summary>
        ///     Determines if a routed command can respond to a key event.
        /// </summary>
        /// <param name="command">The routed command to check for the ability to respond.</param>
        /// <param name="e">The key event args to check the ability to respond to with the command.</param>
        /// <returns>
        ///     <see langword="true"/> if the routed command can respond to the key event arguments; Otherwise, <see langword="false"/>.
        ///     </returns>
        public static bool CanRespondToKeyEvent(this RoutedCommand command, KeyEventArgs e)
        {
            // Already-handled events never match, so one key press does not fire two commands.
            if (e.Handled)
                return false;

            var keyGestures = command.InputGestures.OfType<KeyGesture>();

            // Modifiers must match exactly: Ctrl+S does not match when Ctrl+Shift+S is held.
            return keyGestures.Any(keyGesture => keyGesture.Key == e.Key && keyGesture.Modifiers == e.KeyboardDevice.Modifiers);
        }

        /// <summary>
        ///     Responds to the key event with the routed command. 
        /// </summary>
        /// <param name="command">The routed command to check for the ability to respond to the key event.</param>
        /// <param name="e">The key event arguments to respond to with the command.</param>
        /// <param name="target">The target of the command.</param>
        /// <param name="parameter">The parameter of the command.</param>
        /// <returns>
        ///     <see langword="true"/> if the routed command successfully responded the key event arguments; Otherwise, <see langword="false"/> because the routed command cannot respond to the key event arguments.
        /// </returns>
        public static bool TryRespondToKeyEvent(this RoutedCommand command, KeyEventArgs e, IInputElement target, object parameter = null)
        {
            // The command is tried only after a gesture matches; the key event is not marked as
            // handled here.
            return command.CanRespondToKeyEvent(e) && command.TryExecute(target, parameter);
        }

        /// <summary>
        ///     Tries to execute the specified routed command against the target of the command. 
        /// </summary>
        /// <param name="command">The routed command to execute.</param>
        /// <param name="target">The target of the command.</param>
        /// <param name="parameter">The parameter of the command.</param>
        /// <returns>
        ///     <see langword="true"/> if the routed command was executed; Otherwise, <see langword="false"/> because the routed command could not be executed.
        /// </returns>
        public static bool TryExecute(this RoutedCommand command, IInputElement target, object parameter = null)
        {
            if (!command.CanExecute(parameter, target))
                return false;

            command.Execute(parameter, target);
            return true;
        }
    }
}
