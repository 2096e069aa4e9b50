using System;
namespace Solviro.LPFR.Reports
{
    /// <summary>
    /// Class DailyReport.
    /// </summary>
    public class DailyReport
    {
        /// <summary>
        /// Gets or sets the document no.
        /// </summary>
        /// <value>The document no.</value>
        public int DocumentNo { get; set; }
        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate { get; set; }
    }
}
