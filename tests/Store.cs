using Microsoft.EntityFrameworkCore;
using Solviro.LPFR.Invoice;

namespace Solviro.LPFR.Tests;

/// <summary>
/// A new SQLite file, initialized as a caller does, with the DB service over it.
/// </summary>
public sealed class Store : IDisposable
{
    readonly string path = Path.Combine(Path.GetTempPath(), $"lpfr-{Guid.NewGuid():N}.db");

    public DB.Data.Context Db { get; }
    public DB.Service Service { get; }

    public Store()
    {
        Db = Open();
        DB.Service.Initialize(Db);
        Service = new DB.Service(Db);
    }

    /// <summary>
    /// A second context on the same file, to read what was stored.
    /// </summary>
    public DB.Data.Context Open() => new DB.Data.Context(new DbContextOptionsBuilder<DB.Data.Context>().UseSqlite($"Data Source={path}").Options);

    /// <summary>
    /// Adds an invoice of one item "Хлеб" at the price of amount, paid in full, with tax Ђ of a sixth.
    /// </summary>
    public bool Add(string number, DateTime date, decimal amount = 120, PaymentType paymentType = PaymentType.Cash,
        TransactionType transactionType = TransactionType.Sale, string requestID = "")
    {
        var request = new InvoiceRequest
        {
            TransactionType = transactionType,
            Items = { new Item { Name = "Хлеб", Quantity = 1, UnitPrice = amount, Labels = { "Ђ" }, TotalAmount = amount } },
            Payment = { new Payment { Amount = amount, PaymentType = paymentType } },
        };
        var response = new InvoiceResponse
        {
            InvoiceNumber = number,
            SdcDateTime = date,
            TaxItems = { new Tax { Label = "Ђ", CategoryName = "ECAL", Rate = 20, Amount = amount / 6 } },
        };
        return Service.AddInvoice(request, response, requestID);
    }

    public void Dispose()
    {
        Db.Dispose();
        File.Delete(path);
    }
}
