using Microsoft.EntityFrameworkCore;

namespace Solviro.LPFR.DB.Data
{
    /// <summary>
    /// The invoice store; the caller's options pick the SQLite file.
    /// </summary>
    public class Context : DbContext
    {
        /// <summary>
        /// Creates the context with the caller's options.
        /// </summary>
        /// <param name="options"></param>
        public Context(DbContextOptions<Context> options) : base(options)
        {
        }

        /// <summary>
        /// Gets the invoices.
        /// </summary>
        public DbSet<Invoice> Invoices => Set<Invoice>();
        /// <summary>
        /// Gets the daily reports.
        /// </summary>
        public DbSet<DailyReport> DailyReports => Set<DailyReport>();
        /// <summary>
        /// Gets the settings.
        /// </summary>
        public DbSet<Setting> Settings => Set<Setting>();
    }
}
