// Example: stores two invoices in the SQLite file given as the first argument, closes the day and
// prints the daily journal.
using Microsoft.EntityFrameworkCore;
using Solviro.LPFR.DB.Data;
using Solviro.LPFR.Invoice;
using Solviro.LPFR.Reports;
using Item = Solviro.LPFR.Invoice.Item;
using Payment = Solviro.LPFR.Invoice.Payment;

// With no argument the database is "lpfr.db", resolved against the current working directory.
var path = args.Length > 0 ? args[0] : "lpfr.db";
using var db = new Context(new DbContextOptionsBuilder<Context>().UseSqlite($"Data Source={path}").Options);
// Must run before the store is used; the tests show it applies the migration and can run again on
// an existing file without harm.
Solviro.LPFR.DB.Service.Initialize(db);
var store = new Solviro.LPFR.DB.Service(db);

// Each tuple holds the name, quantity, unit price, tax label and payment type; for example 2 × 60
// = 120 and 1 × 120 = 120.
var sales = new[] { ("Хлеб", 2m, 60m, "Ђ", PaymentType.Cash), ("Млеко", 1m, 120m, "Е", PaymentType.Card) };
for (int i = 0; i < sales.Length; i++)
{
    var (name, quantity, price, label, paymentType) = sales[i];
    // The same total is used for the item and the payment, so the payments equal the items and
    // nothing counts as overpaid.
    var total = quantity * price;
    var request = new InvoiceRequest
    {
        Items = { new Item { Name = name, Quantity = quantity, UnitPrice = price, Labels = { label }, TotalAmount = total } },
        Payment = { new Payment { Amount = total, PaymentType = paymentType } },
    };
    // The invoice numbers end in 1 and 2, and the times fall 10 and 9 minutes before now. The tax
    // is total / 6 because 20% contained in a gross price is 20/120 of it: 120 / 6 = 20.00.
    var response = new InvoiceResponse
    {
        InvoiceNumber = $"AB12CD34-AB12CD34-{i + 1}",
        SdcDateTime = DateTime.UtcNow.AddMinutes(i - 10),
        TaxItems = { new Tax { Label = label, CategoryName = "ECAL", Rate = 20, Amount = Math.Round(total / 6, 2) } },
    };
    // The third argument is the request id; GetInvoiceNo later finds the invoice by it.
    store.AddInvoice(request, response, $"request-{i + 1}");
}
// Runs after the inserts so the earliest stored invoice date becomes the reporting start.
store.SetReportStartDate();

// This unqualified Service comes from the imported namespaces and is not the
// Solviro.LPFR.DB.Service used above.
var reports = new Service(db);
var report = reports.CreateDailyReport();
var options = new DailyReportRequest { NumberOfCharacters = 40, IncludeItems = true };
var certificate = new CertificateDetails
{
    UID = "AB12CD34",
    TIN = "100000001",
    BuisnessName = "Пекара Пример",
    ShopName = "Продавница 1",
    Street = "Главна 1",
    State = "Београд",
};
Console.WriteLine(new JournalGenerator(options.NumberOfCharacters, options.IncludeItems, true).Generate(report, certificate, ReportType.Daily));
