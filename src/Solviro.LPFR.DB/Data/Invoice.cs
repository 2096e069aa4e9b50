using System;
using System.Collections.Generic;
using Solviro.LPFR.Invoice;

namespace Solviro.LPFR.DB.Data
{
    /// <summary>
    /// A stored invoice.
    /// </summary>
    public class Invoice
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// Gets or sets the invoice number.
        /// </summary>
        public string InvoiceNo { get; set; } = "";
        /// <summary>
        /// Gets or sets the type of the transaction.
        /// </summary>
        public TransactionType TransactionType { get; set; }
        /// <summary>
        /// Gets or sets the type of the invoice.
        /// </summary>
        public InvoiceType InvoiceType { get; set; }
        /// <summary>
        /// Gets or sets the id of the request that created the invoice.
        /// </summary>
        public string RequestID { get; set; } = "";
        /// <summary>
        /// Gets or sets the upload status.
        /// </summary>
        public SubmitAuditPackageStatus? SUFUploadStatus { get; set; }
        /// <summary>
        /// Gets or sets the UTC date of the upload status.
        /// </summary>
        public DateTime? SUFUploadDate { get; set; }
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public List<InvoiceItem> InvoiceItems { get; set; } = new List<InvoiceItem>();
        /// <summary>
        /// Gets or sets the payments.
        /// </summary>
        public List<Payment> Payments { get; set; } = new List<Payment>();
        /// <summary>
        /// Gets or sets the taxes.
        /// </summary>
        public List<TaxItem> TaxItems { get; set; } = new List<TaxItem>();
    }
}
