/*
 * Adds plugin-menu buttons that send service commands to the terminal, and runs the verification
 * command when the cafe session closes. Each handler reads a numeric code from settings and hands
 * it to DoAction. DoAction runs a single operation with no amount, order or context and prints one
 * slip copy. All button and notification subscriptions are kept in one list and released together
 * by Dispose.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api.Exceptions;

namespace Resto.Front.Api.ArcusPlugin {
    internal sealed class VerifyButtonReport : IDisposable {
        readonly List<IDisposable> subscriptions;

        public VerifyButtonReport() {
            // The session-closing handler takes the printer from the notification's first item,
            // while each button handler takes it from the second item of its tuple.
            subscriptions = new List<IDisposable> {
                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.MenuButtonText,
                    context => ShowMenu(context)),

                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.VerifyButtonText,
                    context => PrintVerifyReport(context)),

                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.MenuAdminButtonText,
                    context => ShowAdminMenu(context)),

                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.MenuStCaher,
                    context => ShowMenuStCaher(context)),

                PluginContext.Operations.AddButtonToPluginsMenu(
                    ResourceText.PrintLastSlip,
                    context => PrintLastSlip(context)),

                PluginContext.Notifications.CafeSessionClosing.Subscribe(context =>
                    DoAction(Properties.Settings.Default.VerificationCode, context.Item1))
            };
        }



        private void PrintVerifyReport((UI.IViewManager, IReceiptPrinter) context) {
            DoAction(Properties.Settings.Default.VerificationCode, context.Item2);
        }

        private void ShowMenu((UI.IViewManager, IReceiptPrinter) context) {
            DoAction(Properties.Settings.Default.ShowMenuCode, context.Item2);
        }
        
        private void ShowAdminMenu((UI.IViewManager, IReceiptPrinter) context) {
            DoAction(Properties.Settings.Default.ShowAdminMenuCode, context.Item2);
        }

        private void ShowMenuStCaher((UI.IViewManager, IReceiptPrinter) context) {
            DoAction(Properties.Settings.Default.ShowStCaherMenuCode, context.Item2);
        }

        private void PrintLastSlip((UI.IViewManager, IReceiptPrinter) context) {
            DoAction(Properties.Settings.Default.PrintLastSlip, context.Item2);
        }

        private void DoAction(string code, IReceiptPrinter printer) {
            PluginContext.Log.InfoFormat("Do action code {0}.", code);
            int operationCode;
            // Codes are stored as strings in settings. A code that does not parse shows the
            // generic failure message and never reaches the terminal.
            if (!int.TryParse(code, out operationCode)) {
                PluginContext.Log.ErrorFormat("Can't parse {0} to int.", code);
                PluginContext.Operations.AddErrorMessage(ResourceText.OperationFailed, ResourceText.PluginName);
                return;
            }

            try {
                // With no context, the driver stores nothing afterwards. Only
                // PaymentActionFailedException is turned into an on-screen error; other exceptions
                // leave this method.
                ArcusOperationDriver.ExecuteOperation(null, null, printer, operationCode, 1);
            }
            catch (PaymentActionFailedException e) {
                PluginContext.Log.Error(e.ToString());
                PluginContext.Operations.AddErrorMessage(e.Message, ResourceText.PluginName);
            }
        }

        public void Dispose() {
            subscriptions.ForEach(subscription => subscription.Dispose());
        }
    }
}
