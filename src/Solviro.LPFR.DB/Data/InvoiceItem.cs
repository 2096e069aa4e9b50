namespace Solviro.LPFR.DB.Data
{
    /// <summary>
    /// A stored invoice item.
    /// </summary>
    public class InvoiceItem
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public decimal Quantity { get; set; }
        /// <summary>
        /// Gets or sets the unit price.
        /// </summary>
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Gets or sets the tax labels, joined by ", ".
        /// </summary>
        public string TaxLabel { get; set; } = "";
        /// <summary>
        /// Gets or sets the total amount.
        /// </summary>
        public decimal TotalAmount { get; set; }
    }
}
