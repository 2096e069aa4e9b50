/*
 * Tests of the invoice store service with xUnit. Each test builds a fresh Store and writes through
 * store.Service. It then checks the rows through a context from store.Open() or through the
 * service's own queries. All dates derive from one fixed UTC value, so comparisons are exact.
 */
using Microsoft.EntityFrameworkCore;
using Solviro.LPFR.Invoice;

namespace Solviro.LPFR.Tests;

public class DbServiceTests
{
    static readonly DateTime date = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Running Initialize on a database that already holds data must not fail, and it leaves one
    /// migration, the one invoice and no settings.
    /// </summary>
    [Fact]
    public void InitializeCreatesTheSchemaAndRunsAgainHarmlessly()
    {
        using var store = new Store();
        store.Add("A-B-1", date);
        using var again = store.Open();
        DB.Service.Initialize(again);
        Assert.Single(again.Database.GetAppliedMigrations());
        Assert.Single(again.Invoices);
        Assert.Empty(again.Settings);
    }

    [Fact]
    public void AddInvoiceStoresTheInvoiceOnce()
    {
        using var store = new Store();
        var request = new InvoiceRequest
        {
            InvoiceType = InvoiceType.Copy,
            TransactionType = TransactionType.Refund,
            Items = { new Item { Name = "Хлеб", Quantity = 2, UnitPrice = 50, Labels = { "Ђ", "Е" }, TotalAmount = 100 } },
            Payment = { new Payment { Amount = 100, PaymentType = PaymentType.Card } },
        };
        var response = new InvoiceResponse
        {
            InvoiceNumber = "A-B-1",
            SdcDateTime = date,
            TaxItems = { new Tax { Label = "Ђ", CategoryName = "ECAL", Rate = 20, Amount = 16.67m } },
        };
        // The second call reuses invoice number A-B-1 with another item name and request id. It
        // returns false, and the stored row keeps "Хлеб" and req-1.
        Assert.True(store.Service.AddInvoice(request, response, "req-1"));
        request.Items[0].Name = "Млеко";
        Assert.False(store.Service.AddInvoice(request, response, "req-2"));

        using var db = store.Open();
        var invoice = db.Invoices.Include(i => i.InvoiceItems).Include(i => i.Payments).Include(i => i.TaxItems).Single();
        Assert.Equal(("A-B-1", date, "req-1", InvoiceType.Copy, TransactionType.Refund),
            (invoice.InvoiceNo, invoice.Date, invoice.RequestID, invoice.InvoiceType, invoice.TransactionType));
        var item = Assert.Single(invoice.InvoiceItems);
        // The labels "Ђ" and "Е" are joined with ", " into the single TaxLabel column.
        Assert.Equal(("Хлеб", 2m, 50m, "Ђ, Е", 100m), (item.Name, item.Quantity, item.UnitPrice, item.TaxLabel, item.TotalAmount));
        var payment = Assert.Single(invoice.Payments);
        Assert.Equal((PaymentType.Card, 100m), (payment.PaymentType, payment.Amount));
        var tax = Assert.Single(invoice.TaxItems);
        Assert.Equal(("Ђ", "ECAL", 20m, 16.67m), (tax.Label, tax.Name, tax.Rate, tax.Amount));
    }

    /// <summary>
    /// Items total 100 and payments 50 + 60 + 5 = 115, so the overpayment is 15. The Check payment
    /// stays 50. Each Refund payment is cut by 15: 60 becomes 45, and 5 becomes -10, which is
    /// raised to 0.
    /// </summary>
    [Fact]
    public void AddInvoiceCutsRefundPaymentsByTheOverpaymentNotBelowZero()
    {
        using var store = new Store();
        var request = new InvoiceRequest
        {
            Items = { new Item { Name = "Кредит", Quantity = 1, UnitPrice = 100, TotalAmount = 100 } },
            Payment =
            {
                new Payment { Amount = 50, PaymentType = PaymentType.Check },
                new Payment { Amount = 60, PaymentType = PaymentType.Refund },
                new Payment { Amount = 5, PaymentType = PaymentType.Refund },
            },
        };
        store.Service.AddInvoice(request, new InvoiceResponse { InvoiceNumber = "A-B-1", SdcDateTime = date }, "req-1");

        using var db = store.Open();
        // Ordering by Id gives the payments in the order they were added.
        var amounts = db.Invoices.Include(i => i.Payments).Single().Payments.OrderBy(p => p.Id).Select(p => p.Amount);
        Assert.Equal(new[] { 50m, 45m, 0m }, amounts);
    }

    [Fact]
    public void HasInvoicesAfterTheFirstInvoice()
    {
        using var store = new Store();
        Assert.False(store.Service.HasInvoices());
        store.Add("A-B-1", date);
        Assert.True(store.Service.HasInvoices());
    }

    /// <summary>
    /// The first call stores the only date. After one earlier and one later invoice are added, a
    /// second call stores the earlier date, and Settings.Single shows the value was replaced rather
    /// than added.
    /// </summary>
    [Fact]
    public void SetReportStartDateWritesTheEarliestInvoiceDate()
    {
        using var store = new Store();
        store.Add("A-B-1", date);
        store.Service.SetReportStartDate();
        using (var db = store.Open())
            Assert.Equal(date, DateTime.Parse(db.Settings.Single(s => s.Name == DB.Service.ReportingStartDate).Value!));

        store.Add("A-B-2", date.AddDays(-1));
        store.Add("A-B-3", date.AddDays(1));
        store.Service.SetReportStartDate();
        using (var db = store.Open())
            Assert.Equal(date.AddDays(-1), DateTime.Parse(db.Settings.Single().Value!));
    }

    /// <summary>
    /// The saved date must lie within the last minute of UTC now. An unknown invoice number is
    /// ignored without error, and saving null clears both status and date.
    /// </summary>
    [Fact]
    public void SaveUploadStatusStoresTheStatusWithItsDateAndClearsBoth()
    {
        using var store = new Store();
        store.Add("A-B-1", date);
        store.Service.SaveUploadStatus("A-B-1", SubmitAuditPackageStatus.Verified);
        store.Service.SaveUploadStatus("X-Y-9", SubmitAuditPackageStatus.Verified);
        Assert.Equal(SubmitAuditPackageStatus.Verified, store.Service.GetUploadStatus("A-B-1"));
        Assert.Null(store.Service.GetUploadStatus("X-Y-9"));
        using (var db = store.Open())
            Assert.InRange(db.Invoices.Single().SUFUploadDate!.Value, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);

        store.Service.SaveUploadStatus("A-B-1", null);
        using (var db = store.Open())
        {
            var invoice = db.Invoices.Single();
            Assert.Equal((null, null), (invoice.SUFUploadStatus, invoice.SUFUploadDate));
        }
    }

    /// <summary>
    /// Only the invoice with no status and the one whose submission failed are due for upload.
    /// Order() is used because the test does not rely on their order. The failed and invalid
    /// invoices make up the count of 2, and the expected list puts A-B-4, the older one, first.
    /// </summary>
    [Fact]
    public void UploadQueriesFilterByStatus()
    {
        using var store = new Store();
        store.Add("A-B-1", date);
        store.Add("A-B-2", date.AddMinutes(-1));
        store.Add("A-B-3", date.AddMinutes(-2));
        store.Add("A-B-4", date.AddMinutes(-3));
        store.Service.SaveUploadStatus("A-B-2", SubmitAuditPackageStatus.Verified);
        store.Service.SaveUploadStatus("A-B-3", SubmitAuditPackageStatus.AuditFilesSubmissionFailed);
        store.Service.SaveUploadStatus("A-B-4", SubmitAuditPackageStatus.AuditDataInvalid);

        Assert.Equal(new[] { "A-B-1", "A-B-3" }, store.Service.InvoicesForUpload().Order());
        Assert.Equal(2, store.Service.InvalidInvoiceCount());
        Assert.Equal(new (string, SubmitAuditPackageStatus?)[] { ("A-B-4", SubmitAuditPackageStatus.AuditDataInvalid), ("A-B-3", SubmitAuditPackageStatus.AuditFilesSubmissionFailed) },
            store.Service.GetInvalidInvoices().Select(s => (s.InvoiceNo, s.Status)));
    }

    /// <summary>
    /// An unknown request id gives "" rather than null, and the file name "A-B-123.zip" yields the
    /// number 123.
    /// </summary>
    [Fact]
    public void GetInvoiceNoFindsTheRequestAndReadsFileNames()
    {
        using var store = new Store();
        store.Add("A-B-1", date, requestID: "req-1");
        Assert.Equal("A-B-1", store.Service.GetInvoiceNo("req-1"));
        Assert.Equal("", store.Service.GetInvoiceNo("req-2"));
        Assert.Equal(123, DB.Service.getInvoiceNoFromFileName("A-B-123.zip"));
    }
}
