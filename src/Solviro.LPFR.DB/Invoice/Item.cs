using System.Collections.Generic;

namespace Solviro.LPFR.Invoice
{
    /// <summary>
    /// An item of the invoice request.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public decimal? Quantity { get; set; }
        /// <summary>
        /// Gets or sets the unit price.
        /// </summary>
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Gets or sets the tax labels of the item.
        /// </summary>
        public List<string> Labels { get; set; } = new List<string>();
        /// <summary>
        /// Gets or sets the total amount.
        /// </summary>
        public decimal TotalAmount { get; set; }
    }
}
