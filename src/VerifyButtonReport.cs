/*
 * Adds five buttons to the front's plugins menu and a handler for cafe session closing. Each of
 * them sends an Arcus operation code from the settings to ArcusOperationDriver. Every handler goes
 * through DoAction, which turns the code into an int, runs the operation on the given receipt
 * printer, and shows an error message on a parse failure or a PaymentActionFailedException. The
 * subscription objects are kept so Dispose removes them together.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api.ArcusPlugin.Logger;
using Resto.Front.Api.ArcusPlugin.Properties;
using Resto.Front.Api.Exceptions;

namespace Resto.Front.Api.ArcusPlugin
{
    sealed class VerifyButtonReport : IDisposable
    {

        private static readonly PluginLogger _logger =
            new PluginLogger("VerifyButtonReport");

        /// <summary>
        /// Holds the five button registrations and the session-closing subscription, filled once in
        /// the constructor.
        /// </summary>
        private readonly List<IDisposable> subscriptions;

        public VerifyButtonReport()
        {
            subscriptions = new List<IDisposable>
            {
                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.MenuButtonText, ShowMenu),
                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.VerifyButtonText, PrintVerifyReport),
                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.MenuAdminButtonText, ShowAdminMenu),
                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.MenuStCaher, ShowMenuStCaher),
                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.PrintLastSlip, PrintLastSlip),
                PluginContext.Notifications.CafeSessionClosing.Subscribe(context =>
                {
                    // Closing a cafe session runs the operation in VerificationCode, the same one
                    // the report button runs, with Item1 as the printer.
                    DoAction(Settings.Default.VerificationCode, context.Item1);
                })
            };
        }
        
        /// <summary>
        /// Each button handler picks its code from the settings and leaves the rest to DoAction.
        /// </summary>
        private void PrintVerifyReport(
            (
                Api.UI.IViewManager viewManager,
                IReceiptPrinter receiptPrinter
                ) context
        )
        {
            DoAction(Settings.Default.VerificationCode, context.receiptPrinter);
        }

        private void ShowMenu(
            (
                Api.UI.IViewManager viewManager,
                IReceiptPrinter receiptPrinter
                ) context
        )
        {
            DoAction(Settings.Default.ShowMenuCode, context.receiptPrinter);
        }

        private void ShowAdminMenu(
            (
                Api.UI.IViewManager viewManager,
                IReceiptPrinter receiptPrinter
                ) context
        )
        {
            DoAction(Settings.Default.ShowAdminMenuCode, context.receiptPrinter);
        }

        private void ShowMenuStCaher(
            (
                Api.UI.IViewManager viewManager,
                IReceiptPrinter receiptPrinter
                ) context
        )
        {
            DoAction(Settings.Default.ShowStCaherMenuCode, context.receiptPrinter);
        }
        private void PrintLastSlip(
            (
                Api.UI.IViewManager viewManager,
                IReceiptPrinter receiptPrinter
                ) context
        )
        {
            DoAction(Settings.Default.PrintLastSlip, context.receiptPrinter);
        }

        /// <summary>
        /// int.TryParse accepts surrounding whitespace and a sign, so " 98 " runs operation 98. An
        /// empty or non-numeric code shows OperationFailed without calling the driver.
        /// </summary>
        private void DoAction(string code, IReceiptPrinter printer)
        {
            _logger.Info($"Do action code {code}.");

            if (!int.TryParse(code, out var codeInt))
            {
                _logger.Error($"Can't parse operation code '{code}' to int.");
                PluginContext.Operations.AddErrorMessage(
                    ResourceText.OperationFailed,
                    ResourceText.PluginName
                );
                return;
            }

            try
            {
                // Sum and order id are null, and the cheque count is fixed at 1, for every
                // operation started here.
                ArcusOperationDriver.ExecuteOperation(
                    sum: null,
                    orderId: null,
                    operationCode: codeInt,
                    printer: printer,
                    chequeCount: 1
                );
            }
            catch (PaymentActionFailedException ex)
            {
                // Only PaymentActionFailedException is caught, and its message is shown to the
                // user. Other exceptions leave the handler.
                _logger.Error($"Failed to execute Arcus operation with code {codeInt}", ex);
                PluginContext.Operations.AddErrorMessage(
                    ex.Message,
                    ResourceText.PluginName
                );
            }
        }

        public void Dispose()
        {
            subscriptions.ForEach(subscription => subscription.Dispose());
        }
    }
}
