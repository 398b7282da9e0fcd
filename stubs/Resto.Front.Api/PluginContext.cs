// Stand-in for the till's plug-in API: the plug-in entry point and the services the till fills in
// PluginContext before it creates the plug-in. Only the members that the plug-in calls.
using System;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
        public static INotificationService Notifications { get; set; }
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    public interface IOperationService
    {
        IDisposable RegisterPaymentSystem(IPaymentProcessor paymentSystem, bool canProcessPaymentWithoutOrder, FiscalPaymentTypeGroup fiscalPaymentTypeGroup);
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager, IReceiptPrinter)> callback);
        void AddErrorMessage(string message, string caption);
    }

    public interface INotificationService
    {
        IObservable<(IReceiptPrinter, IViewManager)> CafeSessionClosing { get; }
    }
}
