/*
 * Builds sales reports from stored invoices over UTC time ranges, and records daily reports as
 * numbered, back-to-back periods. A daily report's start is the previous report's end, or the
 * reporting start date when there is none. Every report is recomputed by GenerateStatistics from
 * the invoices in its range, so stored daily reports keep only their number and bounds. All reads
 * and writes go through the one injected database context. Dates read back from the database are
 * marked as UTC before use.
 */
namespace Solviro.LPFR.Reports;
using Solviro.LPFR.Invoice;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

public class Service
{
    Solviro.LPFR.DB.Data.Context _db;
    private Solviro.LPFR.DB.Data.Context DB
    {
        get => _db;
    }

    /// <summary>
    /// Serializes the next-number lookup within this instance; another Service instance has its own
    /// lock.
    /// </summary>
    object _lockObject = new();

    public Service(Solviro.LPFR.DB.Data.Context db)
    {
        _db = db;
    }

    /// <summary>
    /// Returns the earliest moment any report may cover; GenerateStatistics raises every report's
    /// lower bound to it.
    /// </summary>
    public DateTime StartDate()
    {
        var setting = DB.Settings.AsNoTracking().Where(s => s.Name == Solviro.LPFR.DB.Service.ReportingStartDate).FirstOrDefault();
        if (setting?.Value == null)
        {
            // Without the setting, or with no invoice to set it from, the start is now, which
            // clamps reports to begin at the current moment.
            return DateTime.UtcNow;
        }

        // The stored date is UTC, read back without a kind.
        return DateTime.Parse(setting.Value, null, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
    }

    /// <summary>
    /// Rebuilds the figures from the stored bounds at call time, so later changes such as
    /// SetPayments show up in a reissued report.
    /// </summary>
    public Report GetDailyReport(DailyReportRequest statisticsRequest)
    {
        var entity = DB.DailyReports.Where(d => d.DocumentNo == statisticsRequest.DocumentID).FirstOrDefault();
        if (entity == null)
        {
            throw new LPFRException(LPFRStatusCodes.NotFound);
        }

        var result = this.GenerateStatistics(DateTime.SpecifyKind(entity.StartDate, DateTimeKind.Utc), DateTime.SpecifyKind(entity.EndDate, DateTimeKind.Utc));
        result.DocumentNumber = entity.DocumentNo;
        return result;
    }

    int getNextDocumentNumber()
    {
        lock (_lockObject)
        {
            // On an empty table FirstOrDefault gives 0, so the first report gets number 1; with
            // reports 1 to 4 stored the next is 5.
            return DB.DailyReports.OrderByDescending(d => d.DocumentNo).Select(d => d.DocumentNo).FirstOrDefault() + 1;
        }
    }

    /// <summary>
    /// Replaces all payments of the invoice with the given list rather than merging them; an empty
    /// array leaves the invoice with no payments.
    /// </summary>
    public void SetPayments(string invoiceID, Payment[] payments)
    {
        var invoice = DB.Invoices.Include(i => i.Payments).Where(i => i.InvoiceNo == invoiceID).FirstOrDefault();
        if (invoice == null)
        {
            throw new LPFRException(LPFRStatusCodes.ReportNotFound);
        }

        invoice.Payments.Clear();
        foreach (var payment in payments)
        {
            var p = new Solviro.LPFR.DB.Data.Payment
            {
                Amount = payment.Amount,
                PaymentType = payment.PaymentType
            };

            invoice.Payments.Add(p);
        }

        DB.SaveChanges();
    }

    /// <summary>
    /// Picks the report with the latest end date, which is where the next period begins.
    /// </summary>
    Solviro.LPFR.DB.Data.DailyReport? lastDailyReport()
    {
        return DB.DailyReports.OrderByDescending(d => d.EndDate).FirstOrDefault();
    }

    public Report CreateDailyReport()
    {
        // The transaction covers both the number lookup and the insert, so the two are committed
        // together.
        var transaction = DB.Database.BeginTransaction();

        // The end is fixed before anything else, so invoices dated after this moment fall into the
        // next period.
        var report = new Solviro.LPFR.DB.Data.DailyReport
        {
            EndDate = DateTime.UtcNow
        };

        report.DocumentNo = this.getNextDocumentNumber();

        var lastDailyReport = this.lastDailyReport();
        if (lastDailyReport != null)
        {
            // Each daily report starts where the previous one ended, so consecutive reports cover
            // adjacent periods with no gap or overlap. The stored end date is read back without a
            // kind, so it is marked as UTC.
            report.StartDate = DateTime.SpecifyKind(lastDailyReport.EndDate, DateTimeKind.Utc);
        }
        else
        {
            report.StartDate = this.StartDate();
        }

        DB.DailyReports.Add(report);
        DB.SaveChanges();
        transaction.Commit();

        // Statistics are computed after the commit and are not stored with the report.
        var result = this.GenerateStatistics(report.StartDate, report.EndDate);
        result.DocumentNumber = report.DocumentNo;
        return result;
    }

    public IEnumerable<DailyReport> DailyReports()
    {
        // Lists only reports that ended within the last 30 days, highest document number first.
        var d = DateTime.UtcNow.AddDays(-30);
        return DB.DailyReports.Where(r => r.EndDate > d).OrderByDescending(r => r.DocumentNo).AsEnumerable().Select(r =>
        {
            return new DailyReport
            {
                DocumentNo = r.DocumentNo,
                StartDate = DateTime.SpecifyKind(r.StartDate, DateTimeKind.Utc),
                EndDate = DateTime.SpecifyKind(r.EndDate, DateTimeKind.Utc)
            };
        }).ToArray();
    }

    public Report PeriodReport(PeriodReportRequest request)
    {
        return GenerateStatistics(request.From, request.To);
    }

    /// <summary>
    /// Covers everything since the last daily report; with none, it covers the later of the
    /// reporting start date and seven days ago.
    /// </summary>
    public Report CurrentReport()
    {
        var from = DateTime.UtcNow.AddDays(-7);
        var to = DateTime.UtcNow;

        var lastDailyReport = this.lastDailyReport();
        if (lastDailyReport != null)
        {
            from = DateTime.SpecifyKind(lastDailyReport.EndDate, DateTimeKind.Utc);
        }
        else
        {
            var date = StartDate();
            if (date > from)
            {
                from = date;
            }
        }

        return GenerateStatistics(from, to);
    }

    public Report GenerateStatistics(DateTime from, DateTime to)
    {
        var result = new Report();
        result.CreatedAt = DateTime.UtcNow;
        var sd = this.StartDate();
        // Clamps the lower bound: if from is before the start date, the report begins at the start
        // date instead.
        result.FromDate = from.ToUniversalTime() > sd ? from.ToUniversalTime() : sd;
        result.ToDate = to.ToUniversalTime();

        // The range is half-open, so an invoice dated exactly at a daily report's end counts only
        // in the following report. Invoices are then grouped by invoice type and transaction type.
        var allInvoices = DB.Invoices.Include(i => i.InvoiceItems).Include(i => i.TaxItems).Include(i => i.Payments).Where(i => i.Date >= result.FromDate && i.Date < result.ToDate).AsEnumerable().GroupBy(i => new { i.InvoiceType, i.TransactionType });

        var firstInvoice = allInvoices.SelectMany(i => i).OrderBy(i => i.Date).FirstOrDefault();
        if (firstInvoice != null)
        {
            result.FirstInvoice = firstInvoice.InvoiceNo;
            result.FirstInvoiceDate = firstInvoice.Date;
        }

        var lastInvoice = allInvoices.SelectMany(i => i).OrderByDescending(i => i.Date).FirstOrDefault();
        if (lastInvoice != null)
        {
            result.LastInvoice = lastInvoice.InvoiceNo;
            result.LastInvoiceDate = lastInvoice.Date;
        }

        var groups = new List<Group>();

        foreach (var d in allInvoices)
        {
            var group = new Group
            {
                InvoiceType = d.Key.InvoiceType,
                TransactionType = d.Key.TransactionType
            };

            groups.Add(group);

            // Lines with equal name, unit price and tax label merge; for example quantities 2 and
            // 3 of one item at one price give a single line with quantity 5 and summed totals.
            var items = d.SelectMany(i => i.InvoiceItems).AsEnumerable().GroupBy(i => new { i.Name, i.UnitPrice, i.TaxLabel }).Select(g => new Item
            {
                Name = g.Key.Name,
                Quantity = g.Sum(i => i.Quantity),
                ItemPrice = g.Key.UnitPrice,
                TaxLabel = g.First().TaxLabel,
                TotalAmount = g.Sum(i => i.TotalAmount)
            });

            group.Items = items.ToArray();

            // Payments are summed per payment type across all invoices in the group.
            var payments = d.SelectMany(i => i.Payments).AsEnumerable().GroupBy(i => i.PaymentType).Select(g => new Payment
            {
                PaymentType = g.Key,
                Amount = g.Sum(i => i.Amount)
            });

            group.Payments = payments.ToArray();

            // Tax amounts are summed per label, name and rate, so one label at two rates stays as
            // two entries.
            var taxItems = d.SelectMany(i => i.TaxItems).AsEnumerable().GroupBy(i => new { i.Label, i.Name, i.Rate }).Select(g => new TaxItem
            {
                Amount = g.Sum(i => i.Amount),
                Label = g.Key.Label,
                Rate = g.Key.Rate,
                Name = g.Key.Name
            });

            group.TaxItems = taxItems.ToArray();
        }

        result.Groups = groups.ToArray();
        return result;
    }
}

/// <summary>
/// The explicit values fix the number each report kind maps to.
/// </summary>
public enum ReportType
{
    Current = 0,
    Daily = 1,
    Periodic = 2,
}
