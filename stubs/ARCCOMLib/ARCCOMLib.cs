// Stand-in for the Arcus2 terminal software's COM type library: the two interfaces as a COM import
// gives them, with the members that the plug-in sets or reads. The objects behind them exist only
// where the terminal software registers its COM classes on Windows; nothing here implements them.
namespace ARCCOMLib
{
    // The request or response packet of one terminal operation.
    public interface SAPacketObj
    {
        string Amount { get; set; }
        string AmountFee { get; set; }
        string AuthorizationCode { get; set; }
        string BIN { get; set; }
        int CardEntryMode { get; set; }
        string CardExpiryDate { get; set; }
        string CardType { get; set; }
        string CashbackAmount { get; set; }
        string CommodityCode { get; set; }
        string CurrencyCode { get; set; }
        string CVV2 { get; set; }
        string Last4Digits { get; set; }
        string PAN { get; set; }
        string PaymentDetails { get; set; }
        int ProcessingFlag { get; set; }
        string ProviderCode { get; set; }
        string ReferenceNumber { get; set; }
        string ResponseCodeHost { get; set; }
        string RFU { get; set; }
        string TRACK2 { get; set; }
        string TransactionID { get; set; }
        int TrxID { get; set; }
        int TrxIDCRM { get; set; }
        int TrxIDHost { get; set; }
        string CRMID { get; set; }
        string DateTimeCRM { get; set; }
        string DateTimeHost { get; set; }
        int TerminalIDX { get; set; }
        string TerminalOutID { get; set; }
        string EncData { get; set; }
        string FileName { get; set; }
        string FileNameReport { get; set; }
        string FileNameResult { get; set; }
        string Hash { get; set; }
        string Signature { get; set; }
        string SignaturePath { get; set; }
        string Slip { get; set; }
        int OperationCode { get; set; }
        int OrigOperation { get; set; }
        string PathParameters { get; set; }
        int Status { get; set; }
        int CommandResult { get; set; }
        string TextResponse { get; set; }
    }

    // Sends a request packet to the terminal and fills the response packet, waiting up to the
    // timeout in milliseconds.
    public interface PCPOSTConnectorObj
    {
        void Exchange(ref SAPacketObj request, ref SAPacketObj response, int timeout);
    }
}
