/*
 * Base options inherited by the daily and period report requests.
 */
namespace Solviro.LPFR.Reports
{
    public class ReportRequest
    {

        public bool IncludeItems { get; set; }

        public int NumberOfCharacters { get; set; }

        public bool Print { get; set; }
    }
}
