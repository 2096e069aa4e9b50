namespace Solviro.LPFR.Invoice
{
    /// <summary>
    /// Type of the invoice.
    /// </summary>
    public enum InvoiceType
    {
        Normal = 0,
        ProForma = 1,
        Copy = 2,
        Training = 3,
        Advance = 4,
    }

    /// <summary>
    /// Type of the transaction.
    /// </summary>
    public enum TransactionType
    {
        Sale = 0,
        Refund = 1,
    }

    /// <summary>
    /// Type of the payment.
    /// </summary>
    public enum PaymentType
    {
        Other = 0,
        Cash = 1,
        Card = 2,
        Check = 3,
        WireTransfer = 4,
        Voucher = 5,
        MobileMoney = 6,
        Refund = 7,
        UNDEFINED = 8,
    }

    /// <summary>
    /// Status of an invoice's audit package upload.
    /// </summary>
    public enum SubmitAuditPackageStatus
    {
        Verified = 0,
        AuditFilesSubmissionFailed = 1,
        AuditDataInvalid = 2,
    }

    /// <summary>
    /// Status codes of an <see cref="LPFRException"/>.
    /// </summary>
    public enum LPFRStatusCodes
    {
        NotFound = 0,
        ReportNotFound = 1,
    }
}
