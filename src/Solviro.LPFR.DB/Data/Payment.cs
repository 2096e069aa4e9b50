using Solviro.LPFR.Invoice;

namespace Solviro.LPFR.DB.Data
{
    /// <summary>
    /// A stored payment of an invoice.
    /// </summary>
    public class Payment
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the type of the payment.
        /// </summary>
        public PaymentType PaymentType { get; set; }
        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public decimal Amount { get; set; }
    }
}
