using Solviro.LPFR.Invoice;

namespace Solviro.LPFR.Reports
{
    /// <summary>
    /// Class Group.
    /// </summary>
    public class Group
    {
        /// <summary>
        /// Gets or sets the type of the invoice.
        /// </summary>
        /// <value>The type of the invoice.</value>
        public InvoiceType InvoiceType { get; set; }
        /// <summary>
        /// Gets or sets the type of the transaction.
        /// </summary>
        /// <value>The type of the transaction.</value>
        public TransactionType TransactionType { get; set; }
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>The items.</value>
        public Item[] Items { get; set; }
        /// <summary>
        /// Gets or sets the payments.
        /// </summary>
        /// <value>The payments.</value>
        public Payment[] Payments { get; set; }
        /// <summary>
        /// Gets or sets the tax items.
        /// </summary>
        /// <value>The tax items.</value>
        public TaxItem[] TaxItems { get; set; }
    }
}
