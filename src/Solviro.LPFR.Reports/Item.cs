using Solviro.LPFR.Invoice;

namespace Solviro.LPFR.Reports
{
    /// <summary>
    /// Class Item.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        public decimal Quantity { get; set; }
        /// <summary>
        /// Gets or sets the item price.
        /// </summary>
        /// <value>The item price.</value>
        public decimal ItemPrice { get; set; }
        /// <summary>
        /// Gets or sets the tax label.
        /// </summary>
        /// <value>The tax label.</value>
        public string TaxLabel { get; set; }
        /// <summary>
        /// Gets or sets the total amount.
        /// </summary>
        /// <value>The total amount.</value>
        public decimal TotalAmount { get; set; }
    }
}
