/*
 * Records everything the plug-in hands to the till so that tests can assert on it: log lines,
 * exceptions, payment systems, menu buttons, error messages and registrations, plus a subject that
 * fires session closing. Creating a Till points the static PluginContext at it. Set changes
 * Settings.Default and remembers the first value, which Dispose puts back. PluginContext and
 * Settings.Default are shared statics, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Resto.Front.Api.ArcusPlugin.Properties;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Resto.Front.Api.ArcusPlugin.Tests
{
    // What the till hands the plug-in after it has granted the licence: PluginContext filled with
    // a log, operations and notifications that record what the plug-in does with them.
    sealed class Till : ILog, IOperationService, INotificationService, IDisposable
    {
        /// <summary>
        /// Info, Warn and Error all land here in call order, with no level mark.
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        public readonly List<Exception> Exceptions = new List<Exception>();
        public readonly List<IPaymentProcessor> PaymentSystems = new List<IPaymentProcessor>();
        /// <summary>
        /// Each button keeps its callback so a test can press it directly with any argument pair.
        /// </summary>
        public readonly List<(string Caption, Action<(IViewManager, IReceiptPrinter)> Press)> Buttons =
            new List<(string, Action<(IViewManager, IReceiptPrinter)>)>();
        public readonly List<(string Message, string Caption)> ErrorMessages = new List<(string, string)>();
        /// <summary>
        /// One entry per registration handed out, for payment systems and buttons alike, in call
        /// order.
        /// </summary>
        public readonly List<Registration> Registrations = new List<Registration>();
        /// <summary>
        /// Tests call OnNext to play the session closing and read HasObservers to see whether the
        /// plug-in is subscribed.
        /// </summary>
        public readonly Subject<(IReceiptPrinter, IViewManager)> SessionClosing =
            new Subject<(IReceiptPrinter, IViewManager)>();
        /// <summary>
        /// Original values of the settings a test changed, keyed by setting name.
        /// </summary>
        private readonly Dictionary<string, object> savedSettings = new Dictionary<string, object>();

        public Till()
        {
            // Every new Till overwrites these statics, and Dispose does not reset them, so they
            // point at the last Till created.
            PluginContext.Log = this;
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
        }

        public IObservable<(IReceiptPrinter, IViewManager)> CafeSessionClosing => SessionClosing;

        public void Set(string setting, object value)
        {
            // Only the first change of a setting saves its value, so after several Set calls
            // Dispose still restores the value from before the test.
            if (!savedSettings.ContainsKey(setting)) savedSettings[setting] = Settings.Default[setting];
            Settings.Default[setting] = value;
        }

        public void Dispose()
        {
            foreach (var saved in savedSettings) Settings.Default[saved.Key] = saved.Value;
        }

        public void Info(string message) => Lines.Add(message);
        public void Warn(string message) => Lines.Add(message);
        public void Error(string message) => Lines.Add(message);

        public void Error(string message, Exception exception)
        {
            Lines.Add(message);
            Exceptions.Add(exception);
        }

        public IDisposable RegisterPaymentSystem(IPaymentProcessor paymentSystem, bool canProcessPaymentWithoutOrder, FiscalPaymentTypeGroup fiscalPaymentTypeGroup)
        {
            PaymentSystems.Add(paymentSystem);
            return Register();
        }

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback)
        {
            Buttons.Add((caption, callback));
            return Register();
        }

        public void AddErrorMessage(string message, string caption) => ErrorMessages.Add((message, caption));

        /// <summary>
        /// Gives each registration its own disposable so a test can check each one separately.
        /// </summary>
        private IDisposable Register()
        {
            var registration = new Registration();
            Registrations.Add(registration);
            return registration;
        }

        public sealed class Registration : IDisposable
        {
            public bool Disposed;
            public void Dispose() => Disposed = true;
        }
    }

    /// <summary>
    /// Only Id and Number, the two values the logger's order mark is built from.
    /// </summary>
    sealed class Order : IOrder
    {
        public Guid Id { get; set; }
        public int Number { get; set; }
    }
}
