/*
 * Creates the schema of the invoice store in SQLite. The parent tables come first: DailyReports,
 * Invoices and Settings. Then come the child tables InvoiceItem, Payment and TaxItem, each with a
 * nullable InvoiceId foreign key to Invoices, and finally an index on each of those keys. Enums
 * are stored as INTEGER, and DateTime and decimal values as TEXT, which is how the EF Core SQLite
 * provider maps types SQLite has no native column for. The order of steps matters, because a child
 * table's foreign key can only name Invoices once that table exists.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Solviro.LPFR.DB.Data;

#nullable disable

namespace Solviro.LPFR.DB.Migrations
{
    /// <summary>
    /// Creates the tables of the invoice store.
    /// </summary>
    [DbContext(typeof(Context))]
    [Migration("20261213204436_Initial")]
    public class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is an autoincrementing key. StartDate and EndDate are TEXT, stored in a sortable
            // date format, so text order matches time order.
            migrationBuilder.CreateTable(
                name: "DailyReports",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DocumentNo = table.Column<int>(type: "INTEGER", nullable: false),
                    StartDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    EndDate = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DailyReports", x => x.Id);
                });

            // TransactionType and InvoiceType hold the enum values as integers. SUFUploadStatus
            // and SUFUploadDate are nullable, so an invoice starts with neither set.
            migrationBuilder.CreateTable(
                name: "Invoices",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    InvoiceNo = table.Column<string>(type: "TEXT", nullable: false),
                    TransactionType = table.Column<int>(type: "INTEGER", nullable: false),
                    InvoiceType = table.Column<int>(type: "INTEGER", nullable: false),
                    RequestID = table.Column<string>(type: "TEXT", nullable: false),
                    SUFUploadStatus = table.Column<int>(type: "INTEGER", nullable: true),
                    SUFUploadDate = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Invoices", x => x.Id);
                });

            // The lowercase key and value column names come from the Column attributes on Setting.
            // Since key is the string primary key, each setting name can occur in only one row.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    key = table.Column<string>(type: "TEXT", nullable: false),
                    value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Settings", x => x.key);
                });

            // The table takes the entity's name because Context has no DbSet for it; EF finds it
            // through Invoice.InvoiceItems. InvoiceId is a shadow key, since the entity has no
            // such property.
            migrationBuilder.CreateTable(
                name: "InvoiceItem",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Quantity = table.Column<decimal>(type: "TEXT", nullable: false),
                    UnitPrice = table.Column<decimal>(type: "TEXT", nullable: false),
                    TaxLabel = table.Column<string>(type: "TEXT", nullable: false),
                    TotalAmount = table.Column<decimal>(type: "TEXT", nullable: false),
                    InvoiceId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_InvoiceItem", x => x.Id);
                    // No onDelete is given, so the schema declares no cascade; any cascade would
                    // have to come from EF itself.
                    table.ForeignKey(
                        name: "FK_InvoiceItem_Invoices_InvoiceId",
                        column: x => x.InvoiceId,
                        principalTable: "Invoices",
                        principalColumn: "Id");
                });

            // Same layout as InvoiceItem: PaymentType is stored as an integer and Amount as
            // decimal text.
            migrationBuilder.CreateTable(
                name: "Payment",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PaymentType = table.Column<int>(type: "INTEGER", nullable: false),
                    Amount = table.Column<decimal>(type: "TEXT", nullable: false),
                    InvoiceId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Payment", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Payment_Invoices_InvoiceId",
                        column: x => x.InvoiceId,
                        principalTable: "Invoices",
                        principalColumn: "Id");
                });

            // Name receives the tax category name, which comes from Tax.CategoryName.
            migrationBuilder.CreateTable(
                name: "TaxItem",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Label = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Rate = table.Column<decimal>(type: "TEXT", nullable: false),
                    Amount = table.Column<decimal>(type: "TEXT", nullable: false),
                    InvoiceId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TaxItem", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TaxItem_Invoices_InvoiceId",
                        column: x => x.InvoiceId,
                        principalTable: "Invoices",
                        principalColumn: "Id");
                });

            // One index per foreign key, so loading one invoice's children does not scan the whole
            // child table.
            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_InvoiceId",
                table: "InvoiceItem",
                column: "InvoiceId");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_InvoiceId",
                table: "Payment",
                column: "InvoiceId");

            migrationBuilder.CreateIndex(
                name: "IX_TaxItem_InvoiceId",
                table: "TaxItem",
                column: "InvoiceId");
        }
    }
}
