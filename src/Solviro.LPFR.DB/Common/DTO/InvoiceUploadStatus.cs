using System;
using Solviro.LPFR.Invoice;

namespace Common.DTO
{
    /// <summary>
    /// Upload status of an invoice.
    /// </summary>
    public class InvoiceUploadStatus
    {
        /// <summary>
        /// Gets or sets the invoice number.
        /// </summary>
        public string InvoiceNo { get; set; } = "";
        /// <summary>
        /// Gets or sets the invoice date.
        /// </summary>
        public DateTime InvoiceDate { get; set; }
        /// <summary>
        /// Gets or sets the upload status, null when not uploaded yet.
        /// </summary>
        public SubmitAuditPackageStatus? Status { get; set; }
    }
}
