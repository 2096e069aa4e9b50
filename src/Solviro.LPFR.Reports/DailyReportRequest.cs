/*
 * Daily report request: the shared report options plus a document identifier.
 */
namespace Solviro.LPFR.Reports
{
    public class DailyReportRequest: ReportRequest
    {
        public int DocumentID { get; set; }

    }
}
