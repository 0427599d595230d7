/*
 * Reads a quote PDF through a converter that renders it as XML, then extracts the quote ID and two
 * price tables. ParseRaw treats the root's children as pages, takes the quote ID from the first
 * and both tables from the third, locating each table by the cell holding its heading text and
 * mapping each row to a Data object. Parse then rewrites each table's totals row, unpacks a
 * labelled recurring row, and drops the first two rows of both lists. The converter opened by the
 * constructor is shared by all later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PDFParseManager
{
    public class PDFManager
    {
        SautinSoft.PdfFocus pdf = new SautinSoft.PdfFocus();

        public PDFManager(byte[] pdfFile)
        {
            pdf.OpenPdf(pdfFile);
        }

        public PDFManager(string filePath)
        {
            pdf.OpenPdf(filePath);
        }


        public Page Parse()
        {
            Page response = ParseRaw();

            ProcessNonRecurring(response.NonRecurring);
            // Drops the table's first two rows; RemoveRange throws if the list has fewer than two.
            response.NonRecurring.RemoveRange(0, 2);

            ProcessRecurring(response.Recurring);
            // ProcessRecurring inserts at index 2, so its unpacked row becomes the first entry
            // once these two rows are removed.
            response.Recurring.RemoveRange(0, 2);

            return response;
        }


        public void ProcessNonRecurring(List<Data> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                if (i == records.Count - 1)
                {
                    string val = records[i].Description;
                    if (string.IsNullOrEmpty(val))
                        val = records[i].Quantity;
                    // Splits the totals text at the label's length, so "Total Non-Recurring Price:
                    // 150" gives Description "Total Non-Recurring Price:" and, after skipping one
                    // character, Price "150". Shorter text makes Substring throw.
                    records[i].Description = val.Substring(0, "Total Non-Recurring Price:".Length);
                    records[i].Price = val.Substring("Total Non-Recurring Price:".Length + 1);
                    records[i].Quantity = string.Empty;
                }
            }


        }


        public void ProcessRecurring(List<Data> records)
        {
            for (int i = 0; i < records.Count; i++)
            {

                // A row whose description contains the word plus more text is treated as holding a
                // label before the value in each cell. Each label and the one character after it
                // are stripped.
                if (records[i].Description.Contains("Description") && records[i].Description.Length > "Description".Length + 2)
                {
                    Data data = new Data();


                    data.Description = records[i].Description.Substring("Description".Length + 1);
                    data.Quantity = records[i].Quantity.Substring("Quantity".Length + 1);
                    data.UnitPrice = records[i].UnitPrice.Substring("Unit Price".Length + 1);
                    data.Price = records[i].Price.Substring("Total Monthly Recurring Price".Length + 1);
                    // insert
                    records.Insert(2, data);
                }

                if (i == records.Count - 1)
                {
                    string val = records[i].Description;
                    // As in the non-recurring table, the total text may land in the quantity cell.
                    if (string.IsNullOrEmpty(val))
                        val = records[i].Quantity;
                    // Same split as the non-recurring totals, using the monthly label's length.
                    records[i].Description = val.Substring(0, "Total Monthly Recurring Price:".Length);
                    records[i].Price = val.Substring("Total Monthly Recurring Price:".Length + 1);
                    records[i].Quantity = string.Empty;

                }
            }
        }




        public Page ParseRaw()
        {
            Page page = new Page();
            string xmlContent = pdf.ToXml();

            XDocument xDoc = XDocument.Parse(xmlContent);

            XElement root = xDoc.Root;

            // Each child of the root is treated as one page, and indexing throws unless there are
            // at least three.
            List<XElement> pages = root.Elements().ToList();
            // Retrieve QuoteID
            string quoteId = RetrieveQuoteID(pages[0]);
            page.QuoteId = quoteId;

            // Retreive tables
            XElement element = pages[2];
            page.NonRecurring = RetrieveTable(element, "Service/Equipment Prices Non-Recurring");
            page.Recurring = RetrieveTable(element, "Service/Equipment Prices Monthly Recurring");


            return page;
        }



        public List<Data> RetrieveTable(XElement element, string tableHeader)
        {
            XElement table =  FindSpecificTable(element, tableHeader);
            List<Data> records = ConvertToObject(table, tableHeader);

            return records;
        }

        public void RetrieveTables(XElement element)
        {
            
           

            XElement NonRecurringTable = FindSpecificTable(element, "Service/Equipment Prices Non-Recurring");
            XElement RecurringTable = FindSpecificTable(element, "Service/Equipment Prices Monthly Recurring");

            // Converting to table object
            var NonRecurringObjects = ConvertToObject(NonRecurringTable, "Service/Equipment Prices Non-Recurring");

        }



        public XElement FindSpecificTable(XElement element, string tableHeader)
        {
            XElement headerCell = element.Descendants("cell").First(ele => ele.Value.Contains(tableHeader));
            // Climbs from the heading cell to its row and then to the row's parent, which is taken
            // as the table. First throws when no cell contains the heading.
            return headerCell.Parent.Parent;
        }

        public Data ConvertRowToObject(XElement element)
        {
            List<XElement> cells = element.Descendants("cell").ToList();
            Data data = new Data();
            // Missing trailing cells become empty strings, so short rows do not throw.
            data.Description = cells.Count > 0? cells[0].Value : string.Empty;
            data.Quantity = cells.Count > 1 ? cells[1].Value : string.Empty;
            data.UnitPrice = cells.Count > 2 ? cells[2].Value : string.Empty;
            data.Price =  cells.Count > 3 ? cells[3].Value : string.Empty;

            return data;
        }

        public List<Data> ConvertToObject(XElement element, string header)
        {
            // Retrieve Rows

            List<XElement> rows = element.Descendants("row").ToList();

            List<Data> records = rows.Select(row => ConvertRowToObject(row)).ToList();

            return records;

        }



        public string RetrieveQuoteID(XElement element)
        {
           
            XElement labelCell = element.Descendants("cell").FirstOrDefault(ele => ele.Value.Contains("Quote ID"));

            // The value is read from the sibling node directly after the label cell.
            XElement valueCell = (XElement)labelCell.NextNode;

            // Keeps the first space-separated token that is six characters long and parses as an
            // Int32, so "Quote 123456" gives "123456". Returns null if no token matches.
            string quoteId = valueCell.Value.Split(' ').FirstOrDefault(str => str.Length == 6 && Int32.TryParse(str, out _));

            return quoteId;
        }



    }
}
