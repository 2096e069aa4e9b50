namespace Solviro.LPFR.Invoice
{
    /// <summary>
    /// A tax of the invoice response.
    /// </summary>
    public class Tax
    {
        /// <summary>
        /// Gets or sets the tax label.
        /// </summary>
        public string Label { get; set; } = "";
        /// <summary>
        /// Gets or sets the name of the tax category.
        /// </summary>
        public string CategoryName { get; set; } = "";
        /// <summary>
        /// Gets or sets the rate.
        /// </summary>
        public decimal Rate { get; set; }
        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public decimal Amount { get; set; }
    }
}
