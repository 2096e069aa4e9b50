using Common;
using Common.DTO;
using Microsoft.EntityFrameworkCore;
using Solviro.LPFR.DB.Data;
using Solviro.LPFR.Invoice;
using System;
using System.Collections.Generic;
using System.Linq;
using static Common.SerilogExtensions;
using System.IO;
using Solviro.LPFR.DB.Properties;

namespace Solviro.LPFR.DB
{
    using Invoice = Solviro.LPFR.DB.Data.Invoice;
    using Payment = Solviro.LPFR.DB.Data.Payment;

    public class Service
    {
        /// <summary>
        /// Reporting start date property name key in the Settings table
        /// </summary>
        public const string ReportingStartDate = "ReportingStartDate";

        /// <summary>
        /// Valid statuses for invoice when uploading zip file for audit package
        /// </summary>
        private SubmitAuditPackageStatus[] validAuditFileStatuses;
        
        private Context _db;
        public Context DB
        {
            get
            {
                return _db;
            }
        }

        /// <summary>
        /// Creates the service over the database context
        /// </summary>
        /// <param name="db"></param>
        public Service(Context db)
        {
            _db = db;
            validAuditFileStatuses = Enum.GetValues<SubmitAuditPackageStatus>()
                .Where(s => s != SubmitAuditPackageStatus.AuditFilesSubmissionFailed && s != SubmitAuditPackageStatus.AuditDataInvalid)
                .ToArray();
        }

        /// <summary>
        /// Check for database instance and create database
        /// </summary>
        /// <param name="db"></param>
        public static void Initialize(Context db)
        {
            ScopeLogger.Log.Verbose("Initializing database");
            // Applies any pending EF Core migrations, which creates the database if it does not
            // exist. It must run before any other query on the context.
            db.Database.Migrate();
            ScopeLogger.Log.Verbose("Initializing database - done");
        }

        /// <summary>
        /// Update reporting start date
        /// </summary>
        public void SetReportStartDate()
        {
            // The statement upserts the Settings row keyed by ReportingStartDate with the earliest
            // invoice date. With no invoices that value is NULL.
            DB.Database.ExecuteSqlRaw(Resources.SetReportingStartDate);
        }

        /// <summary>
        /// Check if database have some invoices
        /// </summary>
        /// <returns></returns>
        public bool HasInvoices()
        {
            return DB.Invoices.Any();
        }

        /// <summary>
        /// Stores upload status for the invoice
        /// </summary>
        /// <param name="invoiceNo"></param>
        /// <param name="status"></param>
        public void SaveUploadStatus(string invoiceNo, SubmitAuditPackageStatus? status)
        {
            Invoice? invoice = DB.Invoices.Where(i => i.InvoiceNo == invoiceNo).FirstOrDefault();
            // An unknown invoice number is ignored without error, and nothing is saved.
            if (invoice != null)
            {
                invoice.SUFUploadStatus = status;
                // Clearing the status also clears the upload date, so a date is only kept while a
                // status is set. The time is stored in UTC.
                invoice.SUFUploadDate = status != null ? DateTime.UtcNow : null;
                DB.SaveChanges();
            }
        }

        /// <summary>
        /// Get list of invoice numbers that can be uploaded
        /// </summary>
        /// <returns></returns>
        public string[] InvoicesForUpload()
        {
            return DB.Invoices
                .Where(i => i.SUFUploadStatus == null || i.SUFUploadStatus == SubmitAuditPackageStatus.AuditFilesSubmissionFailed)
                .Select(i => i.InvoiceNo).ToArray();
        }

        /// <summary>
        /// Get count of invoices that were not successfully uploaded
        /// </summary>
        /// <returns></returns>
        public int InvalidInvoiceCount()
        {
            return DB.Invoices
                .Where(i => i.SUFUploadStatus != null && !validAuditFileStatuses.Contains((SubmitAuditPackageStatus)i.SUFUploadStatus))
                .Count();
        }

        /// <summary>
        /// Get upload status for the invoice
        /// </summary>
        /// <param name="invoiceNo"></param>
        /// <returns></returns>
        public SubmitAuditPackageStatus? GetUploadStatus(string invoiceNo)
        {
            Invoice? invoice = DB.Invoices
                .Where(i => i.InvoiceNo == invoiceNo)
                .FirstOrDefault();
            // Returns null both when the invoice is missing and when it has no status yet.
            return invoice?.SUFUploadStatus;
        }

        /// <summary>
        /// Get invoice number from the request id
        /// </summary>
        /// <param name="requestID"></param>
        /// <returns></returns>
        public string GetInvoiceNo(string requestID)
        {
            return DB.Invoices
                .Where(i => i.RequestID == requestID)
                .Select(i => i.InvoiceNo)
                .FirstOrDefault() ?? "";
        }

        /// <summary>
        /// Extract invoice number from the zip filename
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static int getInvoiceNoFromFileName(string fileName)
        {
            // Takes the third '-'-separated part of the file name without extension, so
            // "A-B-123.zip" gives 123. Fewer than three parts throws IndexOutOfRangeException, and
            // a non-numeric part throws FormatException.
            return int.Parse(Path.GetFileNameWithoutExtension(fileName).Split('-')[2]);
        }

        /// <summary>
        /// Mark completed status upto provided invoice id
        /// </summary>
        /// <param name="lastAuditInvoiceID"></param>
        public void MarkInvoicesAsCompleted(int lastAuditInvoiceID)
        {
            //NOTE-This feature is not used currently
        }

        /// <summary>
        /// Adds invoice to the database
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <param name="requestID"></param>
        /// <returns></returns>
        public bool AddInvoice(InvoiceRequest request, InvoiceResponse response, string requestID)
        {
            ScopeLogger.Log.Debug("Adding invoice {0} to DB", response.InvoiceNumber);
            // An invoice number is stored at most once. A repeated call returns false without
            // changing the stored items, payments or taxes.
            if (DB.Invoices.Any(i => i.InvoiceNo == response.InvoiceNumber))
            {
                ScopeLogger.Log.Verbose("Invoice {0} already exists in DB. Skip...", response.InvoiceNumber);
                return false;
            }

            Invoice invoice = new Invoice
            {
                Date = response.SdcDateTime,
                InvoiceNo = response.InvoiceNumber,
                TransactionType = request.TransactionType,
                InvoiceType = request.InvoiceType,
                TaxItems = new List<TaxItem>(),
                InvoiceItems = new List<InvoiceItem>(),
                Payments = new List<Payment>(),
                RequestID = requestID ?? "",
            };

            foreach (var item in request.Items)
            {
                InvoiceItem invoiceItem = new InvoiceItem
                {
                    Name = item.Name,
                    Quantity = item.Quantity ?? 0,
                    UnitPrice = item.UnitPrice,
                    TaxLabel = item.Labels.ToAgregatedString(", "),
                    TotalAmount = item.TotalAmount,
                };
                invoice.InvoiceItems.Add(invoiceItem);
            }

            decimal priceDifference = 0m;

            //If total amount of payments is greater than invoice, change refund only
            //This happens when service fee included in the total amount of invoice in case customer wants loan for say 49999.5
            //In this case, tax authority issues invoice for 49999.5+{service fee}, but sends 49999.5 for payment type bankcheque
            if (request.TotalPayments > request.TotalAmount)
            {
                // Example: payments of 50100 against a total of 50000 give a difference of 100,
                // which is taken off each Refund payment below. The Max keeps the difference at
                // zero or above.
                priceDifference = Math.Max(0, request.TotalPayments - request.TotalAmount);
            }

            foreach (var item in request.Payment)
            {
                Payment payment = new Payment
                {
                    PaymentType = item.PaymentType,
                    Amount = item.Amount,
                };
                if (item.PaymentType == PaymentType.Refund)
                {
                    // A refund is floored at zero, so a refund smaller than the difference is
                    // stored as 0 and not as a negative amount. Non-refund payments keep their
                    // full amount.
                    payment.Amount = Math.Max(0, payment.Amount - priceDifference);
                }
                invoice.Payments.Add(payment);
            }

            foreach (var item in response.TaxItems)
            {
                TaxItem taxItem = new TaxItem
                {
                    Amount = item.Amount,
                    Name = item.CategoryName,
                    Label = item.Label,
                    Rate = item.Rate,
                };
                invoice.TaxItems.Add(taxItem);
            }

            // Items, payments and taxes are saved together with the invoice in a single
            // SaveChanges.
            DB.Invoices.Add(invoice);
            DB.SaveChanges();
            ScopeLogger.Log.Debug("Invoice added");
            return true;
        }

        /// <summary>
        /// Get a list of all invoices that were not successfully uploaded
        /// </summary>
        /// <returns></returns>
        public IEnumerable<InvoiceUploadStatus> GetInvalidInvoices()
        {
            return DB.Invoices
                .Where(i => i.SUFUploadStatus != null && !validAuditFileStatuses.Contains((SubmitAuditPackageStatus)i.SUFUploadStatus))
                .OrderBy(i => i.Date)
                .Select(i => new InvoiceUploadStatus
                {
                    InvoiceNo = i.InvoiceNo,
                    InvoiceDate = i.Date,
                    Status = i.SUFUploadStatus
                }).ToList();
        }
    }
}
