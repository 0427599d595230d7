// Stand-in for the commercial SautinSoft.PdfFocus, which no registry here serves: only the members
// PDFManager calls. ToXml hands the PDF to Tabula and writes each page's ruled tables as page,
// table, row and cell elements.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Tabula;
using Tabula.Extractors;
using UglyToad.PdfPig;

namespace SautinSoft
{
    public class PdfFocus
    {
        byte[] pdfFile;

        public void OpenPdf(byte[] pdfFile)
        {
            this.pdfFile = pdfFile;
        }

        public void OpenPdf(string filePath)
        {
            pdfFile = File.ReadAllBytes(filePath);
        }

        public string ToXml()
        {
            XElement root = new XElement("document");
            using (PdfDocument document = PdfDocument.Open(pdfFile))
            {
                for (int pageNumber = 1; pageNumber <= document.NumberOfPages; pageNumber++)
                {
                    PageArea page = ObjectExtractor.Extract(document, pageNumber);
                    root.Add(new XElement("page", new SpreadsheetExtractionAlgorithm().Extract(page).Select(table =>
                        new XElement("table", table.Rows.Select(row =>
                            new XElement("row", row.Select(cell => new XElement("cell", cell.GetText()))))))));
                }
            }
            return root.ToString();
        }
    }
}
