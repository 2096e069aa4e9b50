/*
 * Period report request: the shared report options plus a From/To span.
 */
using System;

namespace Solviro.LPFR.Reports
{
    public class PeriodReportRequest: ReportRequest
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
