using System;

namespace Solviro.LPFR.Reports
{
    /// <summary>
    /// Class Report.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Gets or sets the created at.
        /// </summary>
        /// <value>The created at.</value>
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Gets or sets from date.
        /// </summary>
        /// <value>From date.</value>
        public DateTime FromDate { get; set; }
        /// <summary>
        /// Gets or sets to date.
        /// </summary>
        /// <value>To date.</value>
        public DateTime ToDate { get; set; }
        /// <summary>
        /// Gets or sets the document number.
        /// </summary>
        /// <value>The document number.</value>
        public int? DocumentNumber { get; set; }

        /// <summary>
        /// Gets or sets the first invoice.
        /// </summary>
        /// <value>The first invoice.</value>
        public string? FirstInvoice { get; set; }
        /// <summary>
        /// Gets or sets the first invoice date.
        /// </summary>
        /// <value>The first invoice date.</value>
        public DateTime? FirstInvoiceDate { get; set; }
        /// <summary>
        /// Gets or sets the last invoice.
        /// </summary>
        /// <value>The last invoice.</value>
        public string? LastInvoice { get; set; }
        /// <summary>
        /// Gets or sets the last invoice date.
        /// </summary>
        /// <value>The last invoice date.</value>
        public DateTime? LastInvoiceDate { get; set; }

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        /// <value>The groups.</value>
        public Group[] Groups { get; set; }
        /// <summary>
        /// Gets or sets the journal.
        /// </summary>
        /// <value>The journal.</value>
        public string Journal { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is period.
        /// </summary>
        /// <value><c>true</c> if this instance is period; otherwise, <c>false</c>.</value>
        public bool IsPeriod => (ToDate - FromDate).TotalHours >= 24;
    }
}
