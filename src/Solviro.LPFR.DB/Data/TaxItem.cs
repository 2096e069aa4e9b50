namespace Solviro.LPFR.DB.Data
{
    /// <summary>
    /// A stored tax of an invoice.
    /// </summary>
    public class TaxItem
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the tax label.
        /// </summary>
        public string Label { get; set; } = "";
        /// <summary>
        /// Gets or sets the name of the tax category.
        /// </summary>
        public string Name { get; set; } = "";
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
