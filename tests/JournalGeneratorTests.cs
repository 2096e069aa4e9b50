/*
 * Checks the text journal printed for a report: a daily close over two invoices, 120 cash and 60
 * card, is rendered at a fixed width. The assertions read back the banner lines, the certificate
 * header, the title, the invoice range, the payment and tax sums, and the item and total lines
 * that appear only when the generator's two flags are set.
 */
using Solviro.LPFR.Invoice;
using Solviro.LPFR.Reports;

namespace Solviro.LPFR.Tests;

public class JournalGeneratorTests
{
    static readonly CertificateDetails certificate = new CertificateDetails
    {
        UID = "AB12CD34",
        TIN = "100000001",
        BuisnessName = "Пекара Пример",
        ShopName = "Продавница 1",
        Street = "Главна 1",
        State = "Београд",
    };

    /// <summary>
    /// Store.Add defaults the first invoice to 120 in cash. The close therefore holds 120 cash plus
    /// 60 card, 180 in all, with a tax of a sixth on each: 20 + 10 = 30.
    /// </summary>
    static Report dailyReport(Store store)
    {
        store.Add("AB12CD34-AB12CD34-7", DateTime.UtcNow.AddHours(-2));
        store.Add("AB12CD34-AB12CD34-8", DateTime.UtcNow.AddHours(-1), amount: 60, paymentType: PaymentType.Card);
        store.Service.SetReportStartDate();
        return new Reports.Service(store.Db).CreateDailyReport();
    }

    [Theory]
    [InlineData(ReportType.Current, "Пресек стања")]
    [InlineData(ReportType.Daily, "Дневни извештај бр. 1")]
    [InlineData(ReportType.Periodic, "Периодични извештај")]
    public void GenerateWritesTheJournalOfEachType(ReportType type, string title)
    {
        using var store = new Store();
        // Lines are split on CRLF, and every line, the banners included, must fit the 40-column
        // width.
        var lines = new JournalGenerator(40, true, true).Generate(dailyReport(store), certificate, type).Split("\r\n");

        var notFiscal = "========ОВО НИЈЕ ФИСКАЛНИ РАЧУН=========";
        Assert.Equal((notFiscal, notFiscal), (lines[0], lines[^1]));
        Assert.All(lines, l => Assert.True(l.Length <= 40, l));
        var text = lines.Select(l => l.Trim()).ToList();
        // The trimmed lines right after the opening banner repeat the six certificate fields in
        // order.
        Assert.Equal(new[] { "AB12CD34", "100000001", "Пекара Пример", "Продавница 1", "Главна 1", "Београд" }, text.Skip(1).Take(6));
        Assert.Contains(title, text);
        // Only the counters 7 and 8 that end the invoice numbers are looked for on the first and
        // last invoice lines.
        Assert.Contains(lines, l => l.StartsWith("Први") && l.Contains(" 7 "));
        Assert.Contains(lines, l => l.StartsWith("Последњи") && l.Contains(" 8 "));
        // Labels sit at the left, and amounts are right-aligned to column 40.
        Assert.Contains("Готовина:                         120.00", lines);
        Assert.Contains("Платна картица:                    60.00", lines);
        Assert.Contains("Ukupno:                           180.00", lines);
        Assert.Contains("Хлеб (Ђ)", text);
        Assert.Contains(lines, l => l.StartsWith("Ђ-ECAL") && l.Contains(" 180.00 ") && l.EndsWith(" 30.00"));
        Assert.Contains(text, l => l.StartsWith("креиранo"));
    }

    [Fact]
    public void GenerateWrapsLongTextAndLeavesOutItemsAndTotalWhenNotAsked()
    {
        using var store = new Store();
        var report = dailyReport(store);
        var lines = new JournalGenerator(32, false, false).Generate(report, certificate, ReportType.Periodic).Split("\r\n");

        // The period is printed in local time and takes 35 characters. At width 32 its last three
        // characters wrap onto the next line, centered with 14 spaces before and 15 after.
        var period = $"{report.FromDate.ToLocalTime():dd.MM.yyyy HH:mm} - {report.ToDate.ToLocalTime():dd.MM.yyyy HH:mm}";
        var wrapped = Array.IndexOf(lines, period[..32]);
        Assert.Equal(period[32..].PadLeft(17, ' ').PadRight(32, ' '), lines[wrapped + 1]);
        Assert.Contains("---------Промет Продаја---------", lines);
        // With both flags false the item list and the Ukupno total are gone, but the tax line
        // stays.
        Assert.DoesNotContain(lines, l => l.Contains("Листа продатих артикала") || l.StartsWith("Ukupno:") || l.StartsWith("Хлеб"));
        Assert.Contains(lines, l => l.StartsWith("Ђ-ECAL"));
    }
}
