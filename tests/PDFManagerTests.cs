/*
 * Checks PDFManager against the sample quote and against small hand-built XML fragments. Comparing
 * Parse with ParseRaw on the same file shows that Parse drops the title and header rows, keeps
 * only the data text of a header cell merged with the first row, and moves each total amount out
 * of the description into Price. The other tests cover single helpers on edge cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace PDFParseManager
{
    public class PDFManagerTests
    {
        // The sample quote of example/quote.pdf, copied beside the tests.
        static readonly string QuotePath = Path.Combine(AppContext.BaseDirectory, "quote.pdf");

        /// <summary>
        /// Flattens each record to "Description|Quantity|UnitPrice|Price" so that whole tables
        /// compare as string arrays.
        /// </summary>
        static string[] Rows(List<Data> records)
        {
            return records.Select(r => string.Join("|", r.Description, r.Quantity, r.UnitPrice, r.Price)).ToArray();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ParseReadsQuoteFromPathOrBytes(bool fromBytes)
        {
            // Both constructors are expected to give the same parse of the same file.
            PDFManager manager = fromBytes ? new PDFManager(File.ReadAllBytes(QuotePath)) : new PDFManager(QuotePath);

            Page page = manager.Parse();

            Assert.Equal("482913", page.QuoteId);
            // In a parsed total row the label keeps its colon, the amount moves to Price, and
            // Quantity and UnitPrice stay blank.
            Assert.Equal(new[]
            {
                "Router install|2|150.00|300.00",
                "Site survey|1|200.00|200.00",
                "Total Non-Recurring Price:|||500.00",
            }, Rows(page.NonRecurring));
            Assert.Equal(new[]
            {
                "Internet 1 Gbps|1|99.00|99.00",
                "Support plan|4|5.00|20.00",
                "Cloud backup|2|15.50|31.00",
                "Total Monthly Recurring Price:|||150.00",
            }, Rows(page.Recurring));
        }

        [Fact]
        public void ParseRawKeepsTablesAsRead()
        {
            Page page = new PDFManager(QuotePath).ParseRaw();

            Assert.Equal("482913", page.QuoteId);
            Assert.Equal(new[]
            {
                "Service/Equipment Prices Non-Recurring|||",
                "Description|Quantity|Unit Price|Total Price",
                "Router install|2|150.00|300.00",
                "Site survey|1|200.00|200.00",
                "Total Non-Recurring Price: 500.00|||",
            }, Rows(page.NonRecurring));
            // Raw extraction can merge the header and the first data row into one row, with each
            // cell's two lines joined by a newline.
            Assert.Equal(new[]
            {
                "Service/Equipment Prices Monthly Recurring|||",
                "Description\nInternet 1 Gbps|Quantity\n1|Unit Price\n99.00|Total Monthly Recurring Price\n99.00",
                "Support plan|4|5.00|20.00",
                "Cloud backup|2|15.50|31.00",
                "Total Monthly Recurring Price: 150.00|||",
            }, Rows(page.Recurring));
        }

        [Theory]
        [InlineData("Total Non-Recurring Price:")]
        [InlineData("Total Monthly Recurring Price:")]
        public void ProcessTakesTotalFromQuantityWhenDescriptionIsEmpty(string label)
        {
            // This total row has an empty Description and holds both the label and the amount in
            // Quantity, as in "Total Non-Recurring Price: 75.00". The expected result is the label
            // in Description and "75.00" in Price.
            List<Data> records = new List<Data>
            {
                new Data { Description = "", Quantity = label + " 75.00", UnitPrice = "", Price = "" },
            };

            PDFManager manager = new PDFManager(QuotePath);
            // The label picks the processor, so each processor is only tested with its own total
            // label.
            if (label.Contains("Monthly"))
                manager.ProcessRecurring(records);
            else
                manager.ProcessNonRecurring(records);

            Assert.Equal(new[] { label + "|||75.00" }, Rows(records));
        }

        [Fact]
        public void RetrieveQuoteIDIsNullWithoutSixDigitNumber()
        {
            // "48291" has five digits, so no six-digit ID is present and the result is expected to
            // be null rather than an exception.
            XElement page = XElement.Parse("<page><table><row><cell>Quote ID</cell><cell>Q 48291 rev 1</cell></row></table></page>");

            Assert.Null(new PDFManager(QuotePath).RetrieveQuoteID(page));
        }

        [Fact]
        public void FindSpecificTableThrowsWhenNoCellHoldsHeader()
        {
            XElement page = XElement.Parse("<page><table><row><cell>Item</cell></row></table></page>");

            Assert.Throws<InvalidOperationException>(() => new PDFManager(QuotePath).FindSpecificTable(page, "Service/Equipment Prices Non-Recurring"));
        }

        [Fact]
        public void ConvertRowToObjectGivesEmptyStringsForMissingCells()
        {
            // With only two cells, Description and Quantity take them in order, and UnitPrice and
            // Price come out blank.
            Data data = new PDFManager(QuotePath).ConvertRowToObject(XElement.Parse("<row><cell>Item</cell><cell>3</cell></row>"));

            Assert.Equal(new[] { "Item|3||" }, Rows(new List<Data> { data }));
        }
    }
}
