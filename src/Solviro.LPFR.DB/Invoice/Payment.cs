namespace Solviro.LPFR.Invoice
{
    /// <summary>
    /// A payment of the invoice request.
    /// </summary>
    public class Payment
    {
        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// Gets or sets the type of the payment.
        /// </summary>
        public PaymentType PaymentType { get; set; }
    }
}
