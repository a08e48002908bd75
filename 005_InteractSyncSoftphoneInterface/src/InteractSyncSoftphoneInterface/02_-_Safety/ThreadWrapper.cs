namespace Softphone
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>Contains methods for executing code wrapped with error handling.</summary>
    internal static class ThreadMarshaller
    {
        /// <summary>Gets or sets the delegate that dispatched code is wrapped with. This value may be null.</summary>
        public static Action<Action> ThreadErrorWrapper { private get; set; }

        /// <summary>Runs a given delegate wrapped with relevant error handling.</summary>
        /// <param name="action">The delegate of code to run.</param>
        public static void Dispatch(Action action)
        {
            if (ThreadErrorWrapper == null)
            {
                action();
            }
            else
            {
                ThreadErrorWrapper(action);
            }
        }
    }
}
