using System;

namespace Solviro.LPFR.DB.Data
{
    /// <summary>
    /// A stored daily close.
    /// </summary>
    public class DailyReport
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the document number.
        /// </summary>
        public int DocumentNo { get; set; }
        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
