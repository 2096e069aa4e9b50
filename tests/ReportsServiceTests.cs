/*
 * Exercises the report service over a throwaway SQLite store. Invoices are added through Store.Add
 * and the report start date is set; the tests then check how daily closes are numbered and
 * chained, how current and period reports pick their bounds and sum amounts, how stored closes are
 * listed and reprinted, and how an invoice's payments are replaced. Several tests read through a
 * second context from store.Open to see what reached the file. Tests that compare dates under a
 * local zone run inside InBelgrade.
 */
using Microsoft.EntityFrameworkCore;
using Solviro.LPFR.Invoice;
using Solviro.LPFR.Reports;

namespace Solviro.LPFR.Tests;

/// <summary>
/// TZ is process-wide, so this class is its own collection with parallelization off, and no other
/// test sees the switched zone.
/// </summary>
[CollectionDefinition(nameof(ReportsServiceTests), DisableParallelization = true)]
[Collection(nameof(ReportsServiceTests))]
public class ReportsServiceTests
{
    /// <summary>
    /// Runs the action with the local time zone east of UTC; the other tests don't run meanwhile.
    /// </summary>
    static void InBelgrade(Action action)
    {
        // The previous value, possibly null, is put back in finally. Clearing the cached zone data
        // makes TimeZoneInfo.Local follow the variable, both on the way in and on the way out.
        var zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Europe/Belgrade");
        TimeZoneInfo.ClearCachedData();
        try
        {
            action();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void StartDateIsTheSettingOrNow()
    {
        using var store = new Store();
        var reports = new Reports.Service(store.Db);
        store.Service.SetReportStartDate();
        // With no invoices the start date is the moment of setting, so it must lie within the last
        // minute.
        Assert.InRange(reports.StartDate(), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);

        var date = new DateTime(2026, 12, 1, 9, 0, 0, DateTimeKind.Utc);
        store.Add("A-B-1", date);
        // After an invoice exists, the same service instance returns that invoice's date, so
        // StartDate is read on each call.
        store.Service.SetReportStartDate();
        Assert.Equal(date, reports.StartDate());
    }

    [Fact]
    public void CreateDailyReportNumbersAndChainsTheCloses() => InBelgrade(() =>
    {
        using var store = new Store();
        var start = DateTime.UtcNow.AddHours(-5);
        store.Add("A-B-1", start);
        store.Service.SetReportStartDate();

        var first = new Reports.Service(store.Db).CreateDailyReport();
        // This invoice is dated exactly at the first close's end. It must land in the next close,
        // whose FromDate equals that end.
        store.Add("A-B-2", first.ToDate);
        using var db = store.Open();
        var second = new Reports.Service(db).CreateDailyReport();

        // Under a zone ahead of UTC, a FromDate equal to the UTC start shows the dates are not
        // shifted to local time. The second close holds only the 120 cash of A-B-2.
        Assert.Equal((1, start, "A-B-1", "A-B-1"), (first.DocumentNumber, first.FromDate, first.FirstInvoice, first.LastInvoice));
        Assert.Equal((2, first.ToDate, "A-B-2", "A-B-2"), (second.DocumentNumber, second.FromDate, second.FirstInvoice, second.LastInvoice));
        Assert.Equal(120m, Assert.Single(Assert.Single(second.Groups).Payments).Amount);
    });

    [Fact]
    public void GetDailyReportReprintsAStoredClose() => InBelgrade(() =>
    {
        using var store = new Store();
        store.Add("A-B-1", DateTime.UtcNow.AddHours(-1));
        store.Service.SetReportStartDate();
        var created = new Reports.Service(store.Db).CreateDailyReport();

        using var db = store.Open();
        var reports = new Reports.Service(db);
        var again = reports.GetDailyReport(new DailyReportRequest { DocumentID = 1 });
        Assert.Equal((1, created.FromDate, created.ToDate, "A-B-1"), (again.DocumentNumber, again.FromDate, again.ToDate, again.FirstInvoice));
        var error = Assert.Throws<LPFRException>(() => reports.GetDailyReport(new DailyReportRequest { DocumentID = 2 }));
        Assert.Equal(LPFRStatusCodes.NotFound, error.Code);
    });

    [Fact]
    public void DailyReportsListsTheLastThirtyDaysHighestFirst()
    {
        using var store = new Store();
        var reports = new Reports.Service(store.Db);
        // This close is stored as number 1 and ends 40 days back. Numbering continues from it (2,
        // 3), yet it falls outside the thirty listed days.
        store.Db.DailyReports.Add(new DB.Data.DailyReport { DocumentNo = 1, StartDate = DateTime.UtcNow.AddDays(-41), EndDate = DateTime.UtcNow.AddDays(-40) });
        store.Db.SaveChanges();
        // These closes need neither invoices nor a start date.
        reports.CreateDailyReport();
        reports.CreateDailyReport();

        var listed = reports.DailyReports();
        Assert.Equal(new[] { 3, 2 }, listed.Select(r => r.DocumentNo));
        // EndDate values must come back marked UTC after the round trip through SQLite.
        Assert.All(listed, r => Assert.Equal(DateTimeKind.Utc, r.EndDate.Kind));
    }

    [Fact]
    public void CurrentReportStartsAtTheLastCloseOrAWeekBackNotBeforeStartDate()
    {
        using var store = new Store();
        var reports = new Reports.Service(store.Db);
        var recent = DateTime.UtcNow.AddDays(-3);
        store.Add("A-B-1", recent);
        store.Service.SetReportStartDate();
        // With no close and a start date three days back, the current report starts at the start
        // date.
        Assert.Equal(recent, reports.CurrentReport().FromDate);

        // An invoice 10 days back moves the start date past the week bound. The report then starts
        // a week back, and that older invoice is left out.
        store.Add("A-B-2", DateTime.UtcNow.AddDays(-10));
        store.Service.SetReportStartDate();
        using var db = store.Open();
        reports = new Reports.Service(db);
        var week = reports.CurrentReport();
        Assert.InRange(week.FromDate, DateTime.UtcNow.AddDays(-7).AddMinutes(-1), DateTime.UtcNow.AddDays(-7));
        Assert.Equal("A-B-1", week.FirstInvoice);

        // Once a close exists, the current report starts at its end.
        var close = reports.CreateDailyReport();
        Assert.Equal(close.ToDate, reports.CurrentReport().FromDate);
    }

    [Fact]
    public void PeriodReportGroupsTheInvoicesOfItsPeriod()
    {
        using var store = new Store();
        var start = new DateTime(2026, 11, 2, 8, 0, 0, DateTimeKind.Utc);
        store.Add("A-B-1", start);
        store.Add("A-B-2", start.AddHours(1), paymentType: PaymentType.Card);
        store.Add("A-B-3", start.AddMinutes(90), amount: 60);
        store.Add("A-B-4", start.AddHours(2), transactionType: TransactionType.Refund);
        store.Add("A-B-5", start.AddHours(3));
        store.Service.SetReportStartDate();

        // From lies a day before the start date, yet FromDate comes back as start. A-B-5, dated
        // exactly at To, is left out, so the last invoice is A-B-4.
        var report = new Reports.Service(store.Db).PeriodReport(new PeriodReportRequest { From = start.AddDays(-1), To = start.AddHours(3) });

        Assert.Equal((start, "A-B-1", start, "A-B-4", start.AddHours(2)),
            (report.FromDate, report.FirstInvoice, report.FirstInvoiceDate, report.LastInvoice, report.LastInvoiceDate));
        Assert.Equal(2, report.Groups.Length);
        var sale = report.Groups.Single(g => g.TransactionType == TransactionType.Sale);
        // Sale items group by name and price: 120 twice gives quantity 2 and 240, and 60 once
        // gives 60. Cash is 120 + 60 = 180, card is 120, tax is 20 + 20 + 10 = 50, and the refund
        // forms its own group.
        Assert.Equal(new[] { ("Хлеб", 120m, 2m, 240m), ("Хлеб", 60m, 1m, 60m) },
            sale.Items.OrderByDescending(i => i.ItemPrice).Select(i => (i.Name, i.ItemPrice, i.Quantity, i.TotalAmount)));
        Assert.Equal(new[] { (PaymentType.Cash, 180m), (PaymentType.Card, 120m) },
            sale.Payments.OrderBy(p => p.PaymentType).Select(p => (p.PaymentType, p.Amount)));
        Assert.Equal(("Ђ", "ECAL", 20m, 50m), sale.TaxItems.Select(t => (t.Label, t.Name, t.Rate, t.Amount)).Single());
        var refund = report.Groups.Single(g => g.TransactionType == TransactionType.Refund);
        Assert.Equal(120m, Assert.Single(refund.Items).TotalAmount);
    }

    [Fact]
    public void SetPaymentsReplacesTheInvoicePayments()
    {
        using var store = new Store();
        var reports = new Reports.Service(store.Db);
        store.Add("A-B-1", DateTime.UtcNow);
        reports.SetPayments("A-B-1", new[]
        {
            new Reports.Payment { Amount = 100, PaymentType = PaymentType.Card },
            new Reports.Payment { Amount = 20, PaymentType = PaymentType.Voucher },
        });

        // Exactly the two new payments remain, and the original 120 cash is gone.
        using (var db = store.Open())
            Assert.Equal(new[] { (PaymentType.Card, 100m), (PaymentType.Voucher, 20m) },
                db.Invoices.Include(i => i.Payments).Single().Payments.OrderBy(p => p.Id).Select(p => (p.PaymentType, p.Amount)));
        // An unknown invoice number fails with ReportNotFound.
        var error = Assert.Throws<LPFRException>(() => reports.SetPayments("X-Y-9", Array.Empty<Reports.Payment>()));
        Assert.Equal(LPFRStatusCodes.ReportNotFound, error.Code);
    }
}
