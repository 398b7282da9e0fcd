/*
 * Maps the host's payment-processor callbacks onto Arcus2 operations. Every pay variant runs
 * operation code 1, and every return or emergency cancel runs code 3, through
 * ArcusOperationDriver.ExecuteOperation. That call talks to the terminal, prints slips and throws
 * PaymentActionFailedException on failure. Emergency cancels and silent returns all go through
 * ReturnPayment, so refunds share one path. The IPaymentDataContext passed in carries the
 * reference number from a payment to its later refund.
 */
using System;
using Resto.Front.Api.ArcusPlugin.Logger;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.ArcusPlugin
{
    // Implements processing of Arcus2 payments and such executed on client side.
    internal sealed class ArcusPaymentProcessor : MarshalByRefObject, IPaymentProcessor
    {
        // Payment and report names.
        private const string paymentSystemKey = "Arcus2";
        /// <summary>
        /// Both names are returned as they are by the key and name properties.
        /// </summary>
        private const string paymentSystemName = "Arcus2 Payment";

        // Operation code values.
        public const int PayOperationCode = 1;
        /// <summary>
        /// PayOperationCode is also read by the driver to decide whether the reference-number check
        /// applies.
        /// </summary>
        public const int ReturnOperationCode = 3;

        private static readonly PluginLogger _logger = new PluginLogger("ArcusPaymentProcessor");

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the host's proxy to this object
        /// does not time out.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Nothing is collected before payment; all card handling happens inside the terminal
        /// exchange.
        /// </summary>
        public void CollectData(Guid orderId, Guid paymentTypeId, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
        }

        public void OnPaymentAdded(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
        }

        public string PaymentSystemKey
        {
            get { return paymentSystemKey; }
        }

        public string PaymentSystemName
        {
            get { return paymentSystemName; }
        }

        public void Pay(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId,
            IPointOfSale pointOfSale, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
            _logger.InfoOrder($"Pay on sum {sum}", order);

            // Passes the context so the driver can store the reference number and report data
            // after success.
            ArcusOperationDriver.ExecuteOperation(sum, order.Id, printer, PayOperationCode, Properties.Settings.Default.ChequeCount, context);

            _logger.InfoOrder("Pay Arcus2 complete", order);
        }

        public void EmergencyCancelPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer,
            IViewManager viewManager, IPaymentDataContext context)
        {
            _logger.InfoOrder($"EmergencyCancelPayment on sum {sum}", orderId);

            // An emergency cancel is sent to the terminal as an ordinary return.
            ReturnPayment(sum, orderId, paymentTypeId, transactionId, pointOfSale, cashier, printer, viewManager, context);
        }

        public void ReturnPayment(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId,
            IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
            _logger.InfoOrder($"ReturnPayment on sum {sum}", orderId);

            // The context supplies the stored reference number for the refund request and receives
            // any new one.
            ArcusOperationDriver.ExecuteOperation(sum, orderId, printer, ReturnOperationCode, Properties.Settings.Default.ChequeCount, context);

            _logger.InfoOrder("Cancel operation complete", orderId);
        }

        public bool OnPreliminaryPaymentEditing
        (IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
            // Always allows preliminary payment edits.
            return true;
        }

        public void ReturnPaymentWithoutOrder(decimal sum, Guid? orderId, Guid paymentTypeId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IViewManager viewManager)
        {
            _logger.InfoOrder($"ReturnPaymentWithoutOrder on sum {sum}", orderId);

            // No context is passed, so the request carries no reference number and nothing is
            // written back after success.
            ArcusOperationDriver.ExecuteOperation(sum, orderId, printer, ReturnOperationCode, Properties.Settings.Default.ChequeCount);

            _logger.InfoOrder("ReturnPaymentWithoutOrder operation complete", orderId);
        }

        public void PaySilently(decimal sum, IOrder order, IPaymentItem paymentItem, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer, IPaymentDataContext context)
        {
            _logger.InfoOrder($"PaySilently on sum {sum}", order);

            // Same operation as Pay; only the host-side entry point differs.
            ArcusOperationDriver.ExecuteOperation(sum, order.Id, printer, PayOperationCode, Properties.Settings.Default.ChequeCount, context);

            _logger.InfoOrder("PaySilently Arcus2 complete", order);
        }

        public void EmergencyCancelPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"EmergencyCancelPaymentSilently on sum {sum}", orderId);

            // No view manager is available when silent; ReturnPayment does not use it.
            ReturnPayment(sum, orderId, paymentTypeId, transactionId, pointOfSale, cashier, printer, null, context);
        }

        public bool CanPaySilently(decimal sum, Guid? orderId, Guid paymentTypeId, IPaymentDataContext context)
        {
            // Always reports silent payment as possible, whatever the sum or context.
            return true;
        }

        public void ReturnPaymentSilently(decimal sum, Guid? orderId, Guid paymentTypeId, Guid transactionId, IPointOfSale pointOfSale, IUser cashier, IReceiptPrinter printer,
            IPaymentDataContext context)
        {
            _logger.InfoOrder($"ReturnPaymentSilently on sum {sum}", orderId);

            // Shares the full refund path, including reference-number lookup from the context.
            ReturnPayment(sum, orderId, paymentTypeId, transactionId, pointOfSale, cashier, printer, null, context);

            _logger.InfoOrder("ReturnPaymentSilently Arcus2 complete", orderId);
        }

        /// <summary>
        /// Deleting a payment sends nothing to the terminal.
        /// </summary>
        public void OnPaymentDeleting(IOrder order, IPaymentItem paymentItem, IUser cashier, IOperationService operationService, IReceiptPrinter printer, IViewManager viewManager, IPaymentDataContext context)
        {
        }
    }
}
