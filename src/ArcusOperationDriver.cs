/*
 * Runs one Arcus2 terminal operation per call and turns its outcome into printed slips, stored
 * refund data and report details. ExecuteOperation checks the configured folder, removes an old
 * slip and builds a request packet. It then calls the COM connector, copies every response
 * property into a plain object and releases the COM objects. After that it checks the reference
 * number and the slip file, prints the slip as many times as asked, and checks the result status.
 * A successful operation writes its data back into the payment context. MaskCardTrack is public
 * and is also used to hide card numbers in the response log.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using ARCCOMLib;
using Resto.Front.Api.ArcusPlugin.Logger;
using Resto.Front.Api.Data.Cheques;
using Resto.Front.Api.Exceptions;

namespace Resto.Front.Api.ArcusPlugin
{
    // Provides methods for making requests to Arcus2 and receiving responses.
    public sealed class ArcusOperationDriver
    {
        /// <summary>
        /// Sent unchanged as the card entry mode of every request.
        /// </summary>
        private const int CardEntryMode = 3;
        /// <summary>
        /// One logger shared by all static methods; per-order messages carry the order id.
        /// </summary>
        private static readonly PluginLogger _logger = new PluginLogger("ArcusOperationDriver");

        // Executes a request to Arcus2 with the specified parameters.
        public static void ExecuteOperation(decimal? sum, Guid? orderId, IReceiptPrinter printer, int operationCode, int chequeCount, IPaymentDataContext context = null)
        {
            // Entry point for pay and return. A null sum leaves Amount unset, and a null context
            // skips the refund lookup and all write-back. Every failure leaves as
            // PaymentActionFailedException.
            _logger.InfoOrder($"Executing operation with code {operationCode} on sum {sum}", orderId);

            // This check comes before any COM object is created, so a misconfigured folder costs
            // nothing and fails at once with a generic message.
            if (string.IsNullOrEmpty(Properties.Settings.Default.ArcusFolder) || !Directory.Exists(Properties.Settings.Default.ArcusFolder))
            {
                _logger.ErrorOrder("No folder configured: ArcusFolder setting is empty or the folder does not exist", orderId);
                throw new PaymentActionFailedException(ResourceText.OperationFailed);
            }

            // The terminal writes a new slip on each exchange; one left from an earlier operation must not be printed again.
            var filePath = Path.Combine(Properties.Settings.Default.ArcusFolder, Properties.Settings.Default.SlipPath);
            if (File.Exists(filePath)) File.Delete(filePath);

            // Both packets come from the same COM class: the first is filled here, and the
            // connector fills the second during the exchange.
            var packetClass = Type.GetTypeFromCLSID(new Guid("69ABA4AF-536D-497D-A0D7-6956AEA24CF5"));
            var requestPacket = (SAPacketObj)Activator.CreateInstance(packetClass);
            var responsePacket = (SAPacketObj)Activator.CreateInstance(packetClass);

            var connectorClass = Type.GetTypeFromCLSID(new Guid("B69550A7-8488-4AFB-8A58-19A293920EAB"));
            var connectorObject = (PCPOSTConnectorObj)Activator.CreateInstance(connectorClass);

            requestPacket.OperationCode = operationCode;
            requestPacket.CardEntryMode = CardEntryMode;
            // The amount is sent in hundredths as a whole-number string, so a sum of 12.34 goes
            // out as "1234".
            if (sum != null)
                requestPacket.Amount = Math.Round(sum.Value * 100m).ToString("G");
            requestPacket.CurrencyCode = Properties.Settings.Default.CurrencyCode;

            // A refund reuses the reference number that a successful earlier operation stored in
            // the same context.
            if (!string.IsNullOrEmpty(context?.GetRollbackData()))
            {
                requestPacket.ReferenceNumber = context.GetRollbackData();
                _logger.InfoOrder("RRN for refund: " + requestPacket.ReferenceNumber, orderId);
            }

            // Assigned only inside the try; since every failure there throws, later code always
            // sees a non-null response.
            ArcusResponseData response = null;

            try
            {
                // Exchange takes its packets by ref, so they are passed through locals.
                SAPacketObj request = requestPacket;
                SAPacketObj result = responsePacket;
                connectorObject.Exchange(ref request, ref result, Properties.Settings.Default.Timeout);

                // The response is read before the finally block releases the packet, because its
                // properties cannot be read after release.
                response = ExtractResponseData(responsePacket);
                LogResponseData(response);
            }
            catch (Exception e)
            {
                // Any failure in the exchange or the reading, including a timeout, surfaces as a
                // payment failure carrying the original message.
                _logger.ErrorOrder("Error on server side while exchanging data with Arcus2", orderId, e);
                throw new PaymentActionFailedException(e.Message);
            }
            finally
            {
                // The finally releases the COM objects whether the exchange succeeded or threw.
                if (responsePacket != null) Marshal.ReleaseComObject(responsePacket);
                if (connectorObject != null) Marshal.ReleaseComObject(connectorObject);
                if (requestPacket != null) Marshal.ReleaseComObject(requestPacket);
            }

            // Applies only to payments and only when CheckRRN is on. The check runs before the
            // slip is looked at, so nothing is printed in that case.
            if (operationCode == ArcusPaymentProcessor.PayOperationCode && Properties.Settings.Default.CheckRRN && string.IsNullOrEmpty(response.ReferenceNumber))
            {
                throw new PaymentActionFailedException("Payment failed. RRN not found");
            }

            // Because any earlier slip was deleted above, a slip present now comes from this
            // exchange. Without one, a failed status yields the terminal's own text, and an
            // apparent success yields the print-failure message.
            if (!File.Exists(filePath))
            {
                _logger.ErrorOrder($"Slip file not found: {filePath}", orderId);
                if (response.Status != 1 || response.CommandResult != 0)
                {
                    _logger.ErrorOrder($"Not successful answer: status {response.Status}, result {response.CommandResult}", orderId);
                    throw new PaymentActionFailedException(response.TextResponse);
                }
                throw new PaymentActionFailedException(ResourceText.PrintPayFailed);
            }

            // The setting picks UTF-8 or the system default code page; the same choice is used for
            // the line-by-line read below.
            var fileContent = File.ReadAllText(filePath, Properties.Settings.Default.UseUTF8 ? Encoding.UTF8 : Encoding.Default);
            _logger.InfoOrder("Slip file content: " + fileContent, orderId);
            var fileLines = File.ReadAllLines(filePath, Properties.Settings.Default.UseUTF8 ? Encoding.UTF8 : Encoding.Default);

            // Each slip line becomes a centered element. A line that is only "<pagecut>", ignoring
            // case and surrounding spaces, becomes a page cut. Elsewhere the lowercase tag is
            // removed, so "Total <pagecut>" prints as "Total ".
            var doc = new XElement("doc");
            foreach (var line in fileLines)
            {
                if (line.Trim().ToLower() == "<pagecut>")
                {
                    doc.Add(new XElement("pagecut"));
                }
                else
                {
                    doc.Add(new XElement("center", line.Replace("<pagecut>", "")));
                }
            }

            var cheque = new ReceiptSlip { Doc = doc };
            // Prints chequeCount copies of one document; zero or a negative count prints nothing.
            for (int i = 0; i < chequeCount; i++)
            {
                _logger.InfoOrder($"Printing {i}/{chequeCount}", orderId);
                printer.Print(cheque);
            }

            // The slip is printed before this status check, so a declined operation still gets its
            // slip printed before the exception.
            if (response.Status != 1 || response.CommandResult != 0)
            {
                _logger.ErrorOrder($"Not successful answer: status {response.Status}, result {response.CommandResult}", orderId);
                throw new PaymentActionFailedException(response.TextResponse);
            }

            // Without a context there is nowhere to store a reference number or report data.
            if (context == null)
                return;

            // The PAN is used when present and TRACK2 otherwise; either is masked before it is
            // logged or handed to reports.
            var cardNumber = MaskCardTrack(string.IsNullOrEmpty(response.PAN) ? response.TRACK2 : response.PAN);
            _logger.InfoOrder("CardNumber: '" + cardNumber + "'", orderId);

            var cardType = response.PaymentDetails;
            _logger.InfoOrder("PaymentDetails (cardType): '" + response.PaymentDetails + "'", orderId);
            _logger.InfoOrder("TextResponse: '" + response.TextResponse + "'", orderId);

            // Only a non-blank reference number replaces the stored rollback data, so an empty
            // answer keeps what was there before.
            if (!string.IsNullOrWhiteSpace(response.ReferenceNumber))
                context.SetRollbackData(response.ReferenceNumber);

            _logger.InfoOrder("RRN after operation: " + response.ReferenceNumber, orderId);
            context.SetInfoForReports(cardNumber, cardType);
        }

        // Masks a given card track (PAN or TRACK2) using specific rules.
        public static string MaskCardTrack(string track)
        {
            // Null, empty and tracks shorter than four characters are returned unchanged.
            if (string.IsNullOrEmpty(track) || track.Length < 4)
            {
                return track;
            }
            // Half the length, capped at 8, is rounded up to even and split between the visible
            // head and tail. For 16 characters: 8 shown, "1234********5678". For 10: 5 becomes 6,
            // so 3 + 4 stars + 3.
            var numOfChars = Math.Min(track.Length / 2, 8);
            numOfChars = numOfChars % 2 == 0 ? numOfChars : numOfChars + 1;
            var numOfCharsInHalf = numOfChars / 2;

            return track.Substring(0, numOfCharsInHalf) +
                   new string('*', track.Length - numOfChars) +
                   track.Substring(track.Length - numOfCharsInHalf);
        }

        #region Response handling

        /// <summary>
        /// Plain copy of the response packet; any property that could not be read keeps its default
        /// of null or 0.
        /// </summary>
        private sealed class ArcusResponseData
        {
            public string Amount;
            public string AmountFee;
            public string AuthorizationCode;
            public string BIN;
            public int CardEntryMode;
            public string CardExpiryDate;
            public string CardType;
            public string CashbackAmount;
            public string CommodityCode;
            public string CurrencyCode;
            public string CVV2;
            public string Last4Digits;
            public string PAN;
            public string PaymentDetails;
            public int ProcessingFlag;
            public string ProviderCode;
            public string ReferenceNumber;
            public string ResponseCodeHost;
            public string RFU;
            public string TRACK2;
            public string TransactionID;
            public int TrxID;
            public int TrxIDCRM;
            public int TrxIDHost;

            public string CRMID;
            public string DateTimeCRM;
            public string DateTimeHost;
            public int TerminalIDX;
            public string TerminalOutID;

            public string EncData;
            public string FileName;
            public string FileNameReport;
            public string FileNameResult;
            public string Hash;
            public string Signature;
            public string SignaturePath;
            public string Slip;

            public int OperationCode;
            public int OrigOperation;
            public string PathParameters;
            public int Status;
            public int CommandResult;
            public string TextResponse;
        }

        /// <summary>
        /// Every property is read on its own, so one failing getter only leaves that field at its
        /// default. Status and CommandResult then stay 0, which the caller treats as a failed
        /// answer.
        /// </summary>
        private static ArcusResponseData ExtractResponseData(SAPacketObj resp)
        {
            var result = new ArcusResponseData();

            SafeRead(() => resp.Amount,           v => result.Amount           = v, "Amount");
            SafeRead(() => resp.AmountFee,        v => result.AmountFee        = v, "AmountFee");
            SafeRead(() => resp.AuthorizationCode, v => result.AuthorizationCode = v, "AuthorizationCode");
            SafeRead(() => resp.BIN,              v => result.BIN              = v, "BIN");
            SafeRead(() => resp.CardEntryMode,    v => result.CardEntryMode    = v, "CardEntryMode");
            SafeRead(() => resp.CardExpiryDate,   v => result.CardExpiryDate   = v, "CardExpiryDate");
            SafeRead(() => resp.CardType,         v => result.CardType         = v, "CardType");
            SafeRead(() => resp.CashbackAmount,   v => result.CashbackAmount   = v, "CashbackAmount");
            SafeRead(() => resp.CommodityCode,    v => result.CommodityCode    = v, "CommodityCode");
            SafeRead(() => resp.CurrencyCode,     v => result.CurrencyCode     = v, "CurrencyCode");
            SafeRead(() => resp.CVV2,             v => result.CVV2             = v, "CVV2");
            SafeRead(() => resp.Last4Digits,      v => result.Last4Digits      = v, "Last4Digits");
            SafeRead(() => resp.PAN,              v => result.PAN              = v, "PAN");
            SafeRead(() => resp.PaymentDetails,   v => result.PaymentDetails   = v, "PaymentDetails");
            SafeRead(() => resp.ProcessingFlag,   v => result.ProcessingFlag   = v, "ProcessingFlag");
            SafeRead(() => resp.ProviderCode,     v => result.ProviderCode     = v, "ProviderCode");
            SafeRead(() => resp.ReferenceNumber,  v => result.ReferenceNumber  = v, "ReferenceNumber");
            SafeRead(() => resp.ResponseCodeHost, v => result.ResponseCodeHost = v, "ResponseCodeHost");
            SafeRead(() => resp.RFU,              v => result.RFU              = v, "RFU");
            SafeRead(() => resp.TRACK2,           v => result.TRACK2           = v, "TRACK2");
            SafeRead(() => resp.TransactionID,    v => result.TransactionID    = v, "TransactionID");
            SafeRead(() => resp.TrxID,            v => result.TrxID            = v, "TrxID");
            SafeRead(() => resp.TrxIDCRM,         v => result.TrxIDCRM         = v, "TrxIDCRM");
            SafeRead(() => resp.TrxIDHost,        v => result.TrxIDHost        = v, "TrxIDHost");
            SafeRead(() => resp.CRMID,            v => result.CRMID            = v, "CRMID");
            SafeRead(() => resp.DateTimeCRM,      v => result.DateTimeCRM      = v, "DateTimeCRM");
            SafeRead(() => resp.DateTimeHost,     v => result.DateTimeHost     = v, "DateTimeHost");
            SafeRead(() => resp.TerminalIDX,      v => result.TerminalIDX      = v, "TerminalIDX");
            SafeRead(() => resp.TerminalOutID,    v => result.TerminalOutID    = v, "TerminalOutID");
            SafeRead(() => resp.EncData,          v => result.EncData          = v, "EncData");
            SafeRead(() => resp.FileName,         v => result.FileName         = v, "FileName");
            SafeRead(() => resp.FileNameReport,   v => result.FileNameReport   = v, "FileNameReport");
            SafeRead(() => resp.FileNameResult,   v => result.FileNameResult   = v, "FileNameResult");
            SafeRead(() => resp.Hash,             v => result.Hash             = v, "Hash");
            SafeRead(() => resp.Signature,        v => result.Signature        = v, "Signature");
            SafeRead(() => resp.SignaturePath,    v => result.SignaturePath    = v, "SignaturePath");
            SafeRead(() => resp.Slip,             v => result.Slip             = v, "Slip");
            SafeRead(() => resp.OperationCode,    v => result.OperationCode    = v, "OperationCode");
            SafeRead(() => resp.OrigOperation,    v => result.OrigOperation    = v, "OrigOperation");
            SafeRead(() => resp.PathParameters,   v => result.PathParameters   = v, "PathParameters");
            SafeRead(() => resp.TextResponse,     v => result.TextResponse     = v, "TextResponse");
            SafeRead(() => resp.Status,           v => result.Status           = v, "Status");
            SafeRead(() => resp.CommandResult,    v => result.CommandResult    = v, "CommandResult");

            return result;
        }

        /// <summary>
        /// On .NET Framework this attribute lets the catch below receive corrupted-state exceptions
        /// such as access violations, which a COM getter can raise.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private static void SafeRead<T>(Func<T> getter, Action<T> setter, string propName)
        {
            try
            {
                // The getter runs inside the try, so a throwing property only produces a warning
                // and the setter is not called.
                setter(getter());
            }
            catch (Exception ex)
            {
                _logger.Warn($"Failed to read COM property '{propName}'", ex);
            }
        }

        /// <summary>
        /// Logs every response field at Info level. PAN and TRACK2 go through MaskCardTrack.
        /// </summary>
        private static void LogResponseData(ArcusResponseData d)
        {
            _logger.Info("Arcus2 response data. Amount: " + d.Amount);
            _logger.Info("AmountFee: " + d.AmountFee);
            _logger.Info("AuthorizationCode: " + d.AuthorizationCode);
            _logger.Info("BIN: " + d.BIN);
            _logger.Info($"CardEntryMode: {d.CardEntryMode}");
            _logger.Info("CardExpiryDate: " + d.CardExpiryDate);
            _logger.Info("CardType: " + d.CardType);
            _logger.Info("CashbackAmount: " + d.CashbackAmount);
            _logger.Info($"CommandResult: {d.CommandResult}");
            _logger.Info("CommodityCode: " + d.CommodityCode);
            _logger.Info("CRMID: " + d.CRMID);
            _logger.Info("CurrencyCode: " + d.CurrencyCode);
            // A non-empty CVV2 is logged as "***"; null or empty is logged as it is.
            _logger.Info("CVV2: " + (string.IsNullOrEmpty(d.CVV2) ? d.CVV2 : "***"));
            _logger.Info("DateTimeCRM: " + d.DateTimeCRM);
            _logger.Info("DateTimeHost: " + d.DateTimeHost);
            _logger.Info("EncData: " + d.EncData);
            _logger.Info("FileName: " + d.FileName);
            _logger.Info("FileNameReport: " + d.FileNameReport);
            _logger.Info("FileNameResult: " + d.FileNameResult);
            _logger.Info("Hash: " + d.Hash);
            _logger.Info("Last4Digits: " + d.Last4Digits);
            _logger.Info($"OperationCode: {d.OperationCode}");
            _logger.Info($"OrigOperation: {d.OrigOperation}");
            _logger.Info("PAN: " + MaskCardTrack(d.PAN));
            _logger.Info("PathParameters: " + d.PathParameters);
            _logger.Info("PaymentDetails: " + d.PaymentDetails);
            _logger.Info($"ProcessingFlag: {d.ProcessingFlag}");
            _logger.Info("ProviderCode: " + d.ProviderCode);
            _logger.Info("ReferenceNumber: " + d.ReferenceNumber);
            _logger.Info("ResponseCodeHost: " + d.ResponseCodeHost);
            _logger.Info("RFU: " + d.RFU);
            _logger.Info("Signature: " + d.Signature);
            _logger.Info("SignaturePath: " + d.SignaturePath);
            _logger.Info("Slip: " + d.Slip);
            _logger.Info($"Status: {d.Status}");
            _logger.Info($"TerminalIDX: {d.TerminalIDX}");
            _logger.Info("TerminalOutID: " + d.TerminalOutID);
            _logger.Info("TextResponse: " + d.TextResponse);
            _logger.Info("TRACK2: " + MaskCardTrack(d.TRACK2));
            _logger.Info("TransactionID: " + d.TransactionID);
            _logger.Info($"TrxID: {d.TrxID}");
            _logger.Info($"TrxIDCRM: {d.TrxIDCRM}");
            _logger.Info($"TrxIDHost: {d.TrxIDHost}");
        }

        #endregion
    }
}
