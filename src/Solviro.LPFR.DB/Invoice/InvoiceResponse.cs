using System;
using System.Collections.Generic;

namespace Solviro.LPFR.Invoice
{
    /// <summary>
    /// The fiscalized invoice.
    /// </summary>
    public class InvoiceResponse
    {
        /// <summary>
        /// Gets or sets the invoice number.
        /// </summary>
        public string InvoiceNumber { get; set; } = "";
        /// <summary>
        /// Gets or sets the date and time of the invoice.
        /// </summary>
        public DateTime SdcDateTime { get; set; }
        /// <summary>
        /// Gets or sets the taxes.
        /// </summary>
        public List<Tax> TaxItems { get; set; } = new List<Tax>();
    }
}
