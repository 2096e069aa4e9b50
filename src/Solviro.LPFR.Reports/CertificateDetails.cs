namespace Solviro.LPFR.Reports
{
    /// <summary>
    /// Details of the taxpayer's certificate, printed as the journal's header.
    /// </summary>
    public class CertificateDetails
    {
        /// <summary>
        /// Gets or sets the UID.
        /// </summary>
        public string UID { get; set; } = "";
        /// <summary>
        /// Gets or sets the tax identification number.
        /// </summary>
        public string TIN { get; set; } = "";
        /// <summary>
        /// Gets or sets the business name.
        /// </summary>
        public string BuisnessName { get; set; } = "";
        /// <summary>
        /// Gets or sets the shop name.
        /// </summary>
        public string ShopName { get; set; } = "";
        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        public string Street { get; set; } = "";
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public string State { get; set; } = "";
    }
}
