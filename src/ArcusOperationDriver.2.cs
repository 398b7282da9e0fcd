/*
 * Runs one operation on a card terminal through COM objects, then turns the slip the terminal
 * leaves on disk into printed receipts. ExecuteOperation clears the old slip, builds a request
 * from the amount, currency and any reference number held in the payment context, and exchanges
 * it. It logs every response field through LogXml, then reads, converts and prints the slip before
 * it judges the result. On success with a context, it writes the response reference number and a
 * masked card number back into that context, so a later call with the same context sends that
 * reference number. MaskCardTrack is shared by logging and reporting, so PAN and TRACK2 reach the
 * log masked.
 */
using System;
using System.IO;
using Resto.Front.Api.Data.Cheques;
using Resto.Front.Api.Exceptions;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ARCCOMLib;
using System.Threading;
using System.Text;

namespace Resto.Front.Api.ArcusPlugin {
    public sealed class ArcusOperationDriver {
        private const int CardEntryMode = 3;

        /// <summary>
        /// Throws PaymentActionFailedException when the folder setting is unusable, the exchange
        /// throws, no slip file appears or the terminal reports failure. Sum and context may be
        /// null; then no amount or reference number is sent and nothing is written back.
        /// </summary>
        public static void ExecuteOperation(
            decimal? sum,
            Guid? orderId,
            IReceiptPrinter printer,
            int operationCode,
            int chequeCount,
            IPaymentDataContext context = null) {
            if (orderId.HasValue) {
                PluginContext.Log.InfoFormat("Order id  {0}", orderId);
            }

            if (string.IsNullOrEmpty(Properties.Settings.Default.ArcusFolder)
                || !Directory.Exists(Properties.Settings.Default.ArcusFolder)) {
                PluginContext.Log.Error("No folder configured.");
                throw new PaymentActionFailedException(ResourceText.OperationFailed);
            }

            // The terminal writes a new slip on each exchange; one left from an earlier operation must not be printed again.
            string filename = Path.Combine(Properties.Settings.Default.ArcusFolder, Properties.Settings.Default.SlipPath);
            if (File.Exists(filename)) File.Delete(filename);

            SAPacketObj request = new SAPacketObj {
                OperationCode = operationCode,
                CardEntryMode = CardEntryMode
            };

            if (sum.HasValue) {
                // Math.Round on a decimal rounds halves to even: 12.345 gives 1234.5 and then
                // "1234", while 12.355 gives 1235.5 and then "1236".
                request.Amount = Math.Round(sum.Value * 100).ToString("G"); // переюодится в копейки
            }

            request.CurrencyCode = Properties.Settings.Default.CurrencyCode;

            // add RRN for reverse
            if (!string.IsNullOrEmpty(context?.GetRollbackData())) {
                // This is the value that an earlier successful call with the same context stored
                // through SetRollbackData.
                request.ReferenceNumber = context.GetRollbackData();
                PluginContext.Log.Info("RRN for refund: " + request.ReferenceNumber);
            }

            SAPacketObj repanswer = new SAPacketObj();
            PCPOSTConnectorObj connector = new PCPOSTConnectorObj();

            try {
                // The connector fills repanswer in place and waits up to the Timeout setting,
                // 60000 by default. Any exception is logged and rethrown as
                // PaymentActionFailedException with its message, and no slip is read.
                connector.Exchange(request, repanswer, Properties.Settings.Default.Timeout);
            }
            catch (Exception e) {
                PluginContext.Log.Error("Error on Server Side.", e);
                throw new PaymentActionFailedException(e.Message);
            }
            // Logged before the slip check, so the response is on record even when the operation
            // then fails.
            LogXml(repanswer);

            // Load Receipt
            if (!File.Exists(filename)) {
                PluginContext.Log.ErrorFormat("File not exist: {0}.", filename);
                // Without a slip, the error depends on the response. A terminal failure shows the
                // terminal's own TextResponse, while an answer that looks successful but left no
                // slip reports a print failure.
                if (Convert.ToInt32(repanswer.Status) != 1 || repanswer.CommandResult != 0) {
                    PluginContext.Log.ErrorFormat("Not successful answer: {0} and result {1}.", repanswer.Status, repanswer.CommandResult);
                    throw new PaymentActionFailedException(repanswer.TextResponse);
                }
                throw new PaymentActionFailedException(ResourceText.PrintPayFailed);
            }

            // Both reads pick the encoding the same way: UTF-8 when UseUTF8 is set, otherwise
            // Encoding.Default. This text is only logged; the lines read next build the printed
            // document.
            var slip = File.ReadAllText(filename, Properties.Settings.Default.UseUTF8 ? Encoding.UTF8 : Encoding.Default);
            PluginContext.Log.Info(slip);

            // Print xml for doc
            var lines = File.ReadAllLines(filename, Properties.Settings.Default.UseUTF8 ? Encoding.UTF8 : Encoding.Default);
            var xml = new XElement("doc");
            foreach (var line in lines) {
                // A line holding only the pagecut tag, in any case and with any surrounding
                // spaces, becomes a cut element. On other lines only the lowercase tag is removed,
                // so "text <pagecut>" prints "text " centred with no cut.
                if (line.Trim().ToLower() == "<pagecut>") {
                    xml.Add(new XElement("pagecut"));
                }
                else {
                    xml.Add(new XElement("center", line.Replace("<pagecut>", "")));
                }
            }

            var receiptSlip = new ReceiptSlip {
                Doc = xml
            };

            // Print it on given device using IReceiptPrinter interface
            for (var i = 0; i < chequeCount; i++) {
                PluginContext.Log.InfoFormat("Printing {0}/{1}", i, chequeCount);
                printer.Print(receiptSlip);
            }

            // Success means Status converts to 1 and CommandResult is 0. Both calls from the
            // payment processor and calls from the service menu use this same rule.
            if (Convert.ToInt32(repanswer.Status) != 1 || repanswer.CommandResult != 0) {
                PluginContext.Log.ErrorFormat("Not successful answer: {0} and result {1}.", repanswer.Status, repanswer.CommandResult);
                throw new PaymentActionFailedException(repanswer.TextResponse);
            }

            // Service commands from the plugin menu pass no context, so they stop here with
            // nothing stored.
            if (context == null)
                return;

            // PAN is used when it is non-empty, otherwise TRACK2, and the chosen value is masked
            // before it is logged or reported.
            var cardNumber = MaskCardTrack(string.IsNullOrEmpty(repanswer.PAN) ? repanswer.TRACK2 : repanswer.PAN);
            PluginContext.Log.InfoFormat("CardNumber: '{0}'", cardNumber);

            var paymentDetails = repanswer.PaymentDetails;
            PluginContext.Log.InfoFormat("PaymentDetails (cardType): '{0}'", repanswer.PaymentDetails);
            PluginContext.Log.InfoFormat("TextResponse: '{0}'", repanswer.TextResponse);


            // The terminal's reference number becomes the rollback data. A later ExecuteOperation
            // given this context sends it as the request's reference number.
            context.SetRollbackData(repanswer.ReferenceNumber);
            PluginContext.Log.Info("RRN adter operation: " + repanswer.ReferenceNumber);
            context.SetInfoForReports(cardNumber, paymentDetails);
        }

        /// <summary>
        /// Each field is logged on its own line as "Name:value". PAN and TRACK2 pass through
        /// MaskCardTrack, and a CVV2 that is present is logged as asterisks. An exception is logged
        /// and swallowed, so one unreadable field does not stop the operation, but the fields after
        /// it are skipped.
        /// </summary>
        private static void LogXml(SAPacketObj resp) {
            try {
                PluginContext.Log.InfoFormat("{1}:{0}", resp.Amount, nameof(resp.Amount));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.AmountFee, nameof(resp.AmountFee));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.AuthorizationCode, nameof(resp.AuthorizationCode));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.BIN, nameof(resp.BIN));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CardEntryMode, nameof(resp.CardEntryMode));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CardExpiryDate, nameof(resp.CardExpiryDate));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CardType, nameof(resp.CardType));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CashbackAmount, nameof(resp.CashbackAmount));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CommandResult, nameof(resp.CommandResult));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CommodityCode, nameof(resp.CommodityCode));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CRMID, nameof(resp.CRMID));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CurrencyCode, nameof(resp.CurrencyCode));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.CVV2 == null ? null : "***", nameof(resp.CVV2));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.DateTimeCRM, nameof(resp.DateTimeCRM));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.DateTimeHost, nameof(resp.DateTimeHost));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.EncData, nameof(resp.EncData));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.FileName, nameof(resp.FileName));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.FileNameReport, nameof(resp.FileNameReport));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.FileNameResult, nameof(resp.FileNameResult));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.Hash, nameof(resp.Hash));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.Last4Digits, nameof(resp.Last4Digits));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.OperationCode, nameof(resp.OperationCode));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.OrigOperation, nameof(resp.OrigOperation));
                PluginContext.Log.InfoFormat("{1}:{0}", MaskCardTrack(resp.PAN), nameof(resp.PAN));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.PathParameters, nameof(resp.PathParameters));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.PaymentDetails, nameof(resp.PaymentDetails));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.ProcessingFlag, nameof(resp.ProcessingFlag));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.ProviderCode, nameof(resp.ProviderCode));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.ReferenceNumber, nameof(resp.ReferenceNumber));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.ResponseCodeHost, nameof(resp.ResponseCodeHost));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.RFU, nameof(resp.RFU));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.Signature, nameof(resp.Signature));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.SignaturePath, nameof(resp.SignaturePath));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.Slip, nameof(resp.Slip));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.Status, nameof(resp.Status));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.TerminalIDX, nameof(resp.TerminalIDX));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.TerminalOutID, nameof(resp.TerminalOutID));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.TextResponse, nameof(resp.TextResponse));
                PluginContext.Log.InfoFormat("{1}:{0}", MaskCardTrack(resp.TRACK2), nameof(resp.TRACK2));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.TransactionID, nameof(resp.TransactionID));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.TrxID, nameof(resp.TrxID));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.TrxIDCRM, nameof(resp.TrxIDCRM));
                PluginContext.Log.InfoFormat("{1}:{0}", resp.TrxIDHost, nameof(resp.TrxIDHost));
            }
            catch (Exception e) {
                PluginContext.Log.Error(e.Message);
            }
        }

        /// <summary>
        /// Stars the middle and keeps at most four characters at each end. The kept total is half
        /// the length, capped at 8 and raised to an even number, then split equally between the two
        /// ends. For 16 characters, 8 are kept: 4, then 8 stars, then 4. For 10 characters, half is
        /// 5, raised to 6: 3, then 4 stars, then 3. Null, empty and strings shorter than 4
        /// characters come back unchanged.
        /// </summary>
        public static string MaskCardTrack(string track) {
            if (string.IsNullOrEmpty(track) || track.Length < 4)
                return track;

            var leadingOpenLength = Math.Min(track.Length / 2, 8);
            leadingOpenLength = leadingOpenLength % 2 == 0 ? leadingOpenLength : leadingOpenLength + 1;
            var endingOpenLength = leadingOpenLength / 2;
            return track.Substring(0, endingOpenLength)
                   + new string('*', (track.Length - leadingOpenLength))
                   + track.Substring(track.Length - endingOpenLength);
        }
    }
}
