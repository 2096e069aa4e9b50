using System.Collections.Generic;
using System.Linq;

namespace Solviro.LPFR.Invoice
{
    /// <summary>
    /// Invoice data handed in by the caller.
    /// </summary>
    public class InvoiceRequest
    {
        /// <summary>
        /// Gets or sets the type of the invoice.
        /// </summary>
        public InvoiceType InvoiceType { get; set; }
        /// <summary>
        /// Gets or sets the type of the transaction.
        /// </summary>
        public TransactionType TransactionType { get; set; }
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public List<Item> Items { get; set; } = new List<Item>();
        /// <summary>
        /// Gets or sets the payments.
        /// </summary>
        public List<Payment> Payment { get; set; } = new List<Payment>();
        /// <summary>
        /// Gets the sum of the items' total amounts.
        /// </summary>
        public decimal TotalAmount => Items.Sum(i => i.TotalAmount);
        /// <summary>
        /// Gets the sum of the payments' amounts.
        /// </summary>
        public decimal TotalPayments => Payment.Sum(p => p.Amount);
    }
}
