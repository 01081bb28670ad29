using System;
using System.Windows;

namespace Dravenex.Windows
{
    /// <summary>
    /// Thrown while a wizard page reads its controls back: an error names the control to correct,
    /// a warning carries a message that the user may accept.
    /// </summary>
    public class ControlValidationException : Exception
    {
        public enum FailureType
        {
            Error,
            Warning,
        }

        private readonly FailureType _failure;
        private readonly FrameworkElement _element;

        public ControlValidationException(string message, FrameworkElement element)
            : base(message)
        {
            _failure = FailureType.Error;
            _element = element;
        }

        public ControlValidationException(FailureType failure, string message)
            : base(message)
        {
            _failure = failure;
        }

        public FailureType Failure
        {
            get { return _failure; }
        }

        public FrameworkElement Element
        {
            get { return _element; }
        }
    }
}
