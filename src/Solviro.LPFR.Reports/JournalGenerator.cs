/*
 * Renders a report as fixed-width plain text by appending lines to the inherited Items collection
 * through base-class helpers, then joining their Text values. Generate sets the section order:
 * non-fiscal banner, certificate header, title chosen by report type, covered invoice range,
 * payment totals per group, optional item list per group, tax rates per group, creation time and
 * footer, then the closing banner. The two constructor flags turn the item list and the payment
 * totals on or off. Generate never clears Items, so output builds on whatever the instance already
 * holds.
 */
using Solviro.LPFR.Invoice;
using Solviro.LPFR.Properties;

namespace Solviro.LPFR.Reports
{
    public class JournalGenerator : JournalGeneratorBase
    {
        /// <summary>
        /// Both flags are fixed at construction: generateItems gates the item section in Generate,
        /// and showTotal gates the payment sum in byPaymentType.
        /// </summary>
        private readonly bool generateItems;
        private readonly bool showTotal;
        public JournalGenerator(int characterCount, bool generateItems, bool showTotal)
        {
            Width = characterCount;
            this.generateItems = generateItems;
            this.showTotal = showTotal;
        }

        /// <summary>
        /// Returns one CRLF-separated string, and type changes only the title block. Groups, and
        /// each group's Payments, TaxItems and Items arrays, must be non-null, because the sections
        /// iterate them without checks.
        /// </summary>
        public string Generate(Report statistics, CertificateDetails certificateDetails, ReportType type)
        {
            appendCenteredText(JournalString.ThisIsNotFiscalInvoice, '=');


            generateHeader(certificateDetails);

            generateDocumentName(statistics, type);

            generateInvoiceRange(statistics);

            byPaymentType(statistics);

            if (generateItems)
                items(statistics);

            taxRates(statistics);

            // Creation time is converted to local time, and the quoted letter in the format is
            // printed literally between the date and the time.
            appendCenteredText($"креиранo {statistics.CreatedAt.ToLocalTime().ToString("dd.MM.yyyy. 'у' HH:mm:ss")}", ' ');

            appendCenteredText("lpfr | vendor.example", ' ');


            appendCenteredText(JournalString.ThisIsNotFiscalInvoice, '=');

            // The Text of each accumulated entry goes to ToAgregatedString with a CRLF separator,
            // which produces the final journal.
            return Items.Select(s => s.Text).ToAgregatedString(separator: "\r\n");
        }

        private void generateInvoiceRange(Report statistics)
        {
            appendCenteredText("Обухваћени рачуни", '-');

            appendText(formatColumns(" ", "број", "датум", "време", 17, 28), false);

            appendCenteredText("-", '-');

            // Only the third dash-separated segment of the invoice number is printed, so X-Y-57
            // gives 57. With fewer than three segments this throws IndexOutOfRangeException, and a
            // set invoice number with no date makes .Value throw.
            if (statistics.FirstInvoice != null)
                appendText(formatColumns("Први", statistics.FirstInvoice.Split('-')[2],
                    statistics.FirstInvoiceDate.Value.ToLocalTime().ToString("dd.MM.yy."),
                    statistics.FirstInvoiceDate.Value.ToLocalTime().ToString("HH:mm:ss"), 17, 30), false);

            if (statistics.LastInvoice != null)
                appendText(formatColumns("Последњи", statistics.LastInvoice.Split('-')[2],
                    statistics.LastInvoiceDate.Value.ToLocalTime().ToString("dd.MM.yy."),
                    statistics.LastInvoiceDate.Value.ToLocalTime().ToString("HH:mm:ss"), 17, 30), false);

            appendCenteredText("-", '-');

            appendText("", true);
        }

        private void generateDocumentName(Report statistics, ReportType type)
        {
            appendCenteredText("-", '-');

            // Only Current, Daily and Periodic add a title, and any other value leaves just the
            // two separator lines. Current shows day, month and time to the second without a year,
            // Periodic shows the full year to the minute, and a null DocumentNumber prints as an
            // empty number.
            switch (type)
            {
                case ReportType.Current:
                    appendCenteredText("Пресек стања", ' ');
                    appendCenteredText(
                                $"{statistics.FromDate.ToLocalTime().ToString("dd.MM. HH:mm:ss")} - {statistics.ToDate.ToLocalTime().ToString("dd.MM. HH:mm:ss")}",
                                ' ');
                    break;
                case ReportType.Daily:
                    appendCenteredText($"Дневни извештај бр. {statistics.DocumentNumber}", ' ');
                    break;
                case ReportType.Periodic:
                    appendCenteredText("Периодични извештај", ' ');
                    appendCenteredText(
                                $"{statistics.FromDate.ToLocalTime().ToString("dd.MM.yyyy HH:mm")} - {statistics.ToDate.ToLocalTime().ToString("dd.MM.yyyy HH:mm")}",
                                ' ');
                    break;
            }

            appendCenteredText("-", '-');

            appendText("", true);
        }

        private void taxRates(Report statistics)
        {
            appendCenteredText("=", '=');
            appendCenteredText("Пореске стопе", '=');
            appendCenteredText("=", '=');

            foreach (var group in statistics.Groups)
            {
                appendText("", true);

                appendText(groupHeader(group), true);

                appendText(formatColumns("Ознака", "Промет", "Стопа", "Износ", 17, 28), false);

                foreach (var item in group.TaxItems.OrderBy(t => t.Label))
                {
                    // The base is the sum of TotalAmount over items whose comma-separated TaxLabel
                    // list contains this label after trimming. An item labelled "A, B" with total
                    // 100 adds 100 to both A and B, and a null TaxLabel throws.
                    decimal baseValue = group.Items
                            .Where(i => i.TaxLabel.Split(',', StringSplitOptions.TrimEntries).Contains(item.Label))
                            .Sum(p => p.TotalAmount);
                    appendText(formatColumns($"{item.Label}-{item.Name}", baseValue.ToString("#0.00"),
                                $"{item.Rate}%",
                                item.Amount.ToString("#0.00"), 20, 28), false);

                }
            }
            appendText("", true);
        }

        private string groupHeader(Group group)
        {
            // Display names come from resource keys built from the enum's integer value, for
            // example InvoiceType_0, and GetString returns null for a missing key. Only the first
            // string that formatCentar returns is used.
            var invoiceType = JournalString.ResourceManager.GetString($"InvoiceType_{(int)group.InvoiceType}");
            var transactionType = JournalString.ResourceManager.GetString($"TransactionType_{(int)group.TransactionType}");

            return formatCentar(invoiceType, transactionType, '-')[0];
        }

        private void items(Report statistics)
        {
            appendCenteredText("=", '=');
            appendCenteredText("Листа продатих артикала", '=');
            appendCenteredText("=", '=');

            foreach (var group in statistics.Groups)
            {
                appendText("", true);
                appendText(groupHeader(group), true);

                appendText(formatColumns("Назив", "Количина", "Цена", "Укупно", 14, 22), false);
                appendCenteredText("-", '-');

                // Each item takes two lines: its name with its tax label, then the quantity in
                // default decimal format and the price and total to two decimals.
                foreach (var item in group.Items)
                {
                    appendText($"{item.Name} ({item.TaxLabel})", true);
                    appendText(formatColumns("", item.Quantity.ToString(), item.ItemPrice.ToString("#0.00"), item.TotalAmount.ToString("#0.00"), 14, 22), false);
                }
            }
            appendText("", true);
        }

        private void byPaymentType(Report statistics)
        {
            appendCenteredText("=", '=');
            appendCenteredText("По начину плаћања", '=');
            appendCenteredText("=", '=');

            foreach (var group in statistics.Groups)
            {
                appendText("", true); 

                appendText(groupHeader(group), true);

                // UNDEFINED maps to 1000 so it sorts after the other types, which sort by their
                // integer value. The query is deferred and runs again for the total.
                var payments = group.Payments
                    .OrderBy(p => p.PaymentType == PaymentType.UNDEFINED ? 1000 : (int)p.PaymentType);


                foreach (var payment in payments)
                {
                    var paymentType = JournalString.ResourceManager.GetString($"PaymentType_{(int)payment.PaymentType}");
                    appendSpaceBetweenText($"{paymentType}:", payment.Amount.ToString("#0.00"));
                }

                if (showTotal)
                {
                    appendCenteredText("-", '-');
                    appendSpaceBetweenText("Ukupno:", payments.Sum(i => i.Amount).ToString("#0.00"));
                }
            }

            appendText("", true);
        }

        private void generateHeader(CertificateDetails certificateDetails)
        {
            // Each certificate field becomes its own centered line, and a blank line follows them.
            appendCenteredText(certificateDetails.UID, ' ');
            appendCenteredText(certificateDetails.TIN, ' ');

            appendCenteredText(certificateDetails.BuisnessName, ' ');

            appendCenteredText(certificateDetails.ShopName, ' ');

            appendCenteredText(certificateDetails.Street, ' ');

            appendCenteredText(certificateDetails.State, ' ');

            appendText("", true);

        }
    }

}
