/*
 * Exposes the terminal to the host as a payment system and routes each money call to
 * ArcusOperationDriver with one of two operation codes. Pay and PaySilently send PayOperationCode.
 * ReturnPayment and both emergency cancels send ReturnOperationCode and pass the host's payment
 * context, so the reference number saved by a payment reaches its return. The copy count comes
 * from the ChequeCount setting on every path. Hooks that need no terminal work do nothing or
 * answer true, and a return without an order is refused.
 */
using System;
using System.Runtime.InteropServices;
using Resto.Front.Api.Data.Cheques;
using Resto.Front.Api.Exceptions;
using ARCCOMLib;

namespace Resto.Front.Api.ArcusPlugin {
    /// <summary>
    /// Deriving from MarshalByRefObject lets the host call this object across an application domain
    /// boundary.
    /// </summary>
    internal sealed class ArcusPaymentProcessor : MarshalByRefObject, IPaymentProcessor {
        private const string paymentSystemKey = "Arcus2";
        private const string paymentSystemName = "Arcus2 Payment";
        private const int PayOperationCode = 1;
        private const int ReturnOperationCode = 3;

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the host's proxy keeps working
        /// while the plugin is loaded.
        /// </summary>
        public override object InitializeLifetimeService() {
            return null;
        }

        public void CollectData(Guid orderId, Guid paymentTypeId,
            Data.Security.IUser cashier, IReceiptPrinter printer,
            UI.IViewManager viewManager, IPaymentDataContext context) {
        }

        public void OnPaymentAdded(Data.Orders.IOrder order, Data.Payments.IPaymentItem paymentItem,
            Data.Security.IUser cashier,
            IOperationService operationService, IReceiptPrinter printer,
            UI.IViewManager viewManager, IPaymentDataContext context) {
        }

        public string PaymentSystemKey => paymentSystemKey;

        public string PaymentSystemName => paymentSystemName;

        public void Pay(decimal sum, Data.Orders.IOrder order, Data.Payments.IPaymentItem paymentItem, Guid transactionId,
            Data.Organization.IPointOfSale pointOfSale, Data.Security.IUser cashier, IOperationService operationService, IReceiptPrinter printer,
            UI.IViewManager viewManager, IPaymentDataContext context) {
            PluginContext.Log.InfoFormat("Pay Arcus2 {0}.", sum);
            // order.Id is read directly, so order must not be null. A terminal or slip failure
            // arrives as PaymentActionFailedException and propagates to the host.
            ArcusOperationDriver.ExecuteOperation(sum, order.Id, printer, PayOperationCode, Properties.Settings.Default.ChequeCount, context);
            PluginContext.Log.InfoFormat("Pay Arcus2 complete.");
        }

        public void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId,
            Data.Organization.IPointOfSale pointOfSale, Data.Security.IUser cashier, IReceiptPrinter printer,
            UI.IViewManager viewManager, IPaymentDataContext context) {
            // An emergency cancel runs the same terminal operation as a return, with the same
            // amount and context.
            ReturnPayment(sum, orderId, paymentTypeId, transactionId, pointOfSale, cashier, printer, viewManager, context);
        }

        public void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId,
            Data.Organization.IPointOfSale pointOfSale, Data.Security.IUser cashier, IReceiptPrinter printer,
            UI.IViewManager viewManager, IPaymentDataContext context) {
            PluginContext.Log.InfoFormat("Cancel {0}", sum);
            // orderId may be null here, since the driver only logs it.
            ArcusOperationDriver.ExecuteOperation(sum, orderId, printer, ReturnOperationCode, Properties.Settings.Default.ChequeCount, context);
            PluginContext.Log.InfoFormat("Cancel operation complete.");
        }

        public bool OnPreliminaryPaymentEditing(Data.Orders.IOrder order, Data.Payments.IPaymentItem paymentItem, Data.Security.IUser cashier,
            IOperationService operationService, IReceiptPrinter printer, UI.IViewManager viewManager, IPaymentDataContext context) {
            return true;
        }

        public void ReturnPaymentWithoutOrder(decimal sum, Guid? orderId, Guid paymentTypeId,
            Data.Organization.IPointOfSale pointOfSale, Data.Security.IUser cashier, IReceiptPrinter printer,
            UI.IViewManager viewManager) {
            // This signature carries no payment context, so no saved reference number could be
            // sent; the call always throws.
            throw new NotSupportedException();
        }


        public void PaySilently(decimal sum, Data.Orders.IOrder order, Data.Payments.IPaymentItem paymentItem, Guid transactionId,
            Data.Organization.IPointOfSale pointOfSale, Data.Security.IUser cashier, IReceiptPrinter printer,
            IPaymentDataContext context) {
            PluginContext.Log.InfoFormat("PaySilently Arcus2 {0}.", sum);
            ArcusOperationDriver.ExecuteOperation(sum, order.Id, printer, PayOperationCode, Properties.Settings.Default.ChequeCount, context);
            PluginContext.Log.InfoFormat("PaySilently Arcus2 complete.");
        }

        public void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId,
            Data.Organization.IPointOfSale pointOfSale, Data.Security.IUser cashier, IReceiptPrinter printer,
            IPaymentDataContext context) {
            // The silent path has no view manager and passes null, which ReturnPayment never
            // reads.
            ReturnPayment(sum, orderId, paymentTypeId, transactionId, pointOfSale, cashier, printer, null, context);
        }

        /// <summary>
        /// Silent payment is allowed for any sum, order and context.
        /// </summary>
        public bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context) {
            return true;
        }
    }
}
