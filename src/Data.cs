namespace PDFParseManager
{
    /// <summary>
    /// One row of a price table: its description, quantity, unit price and price.
    /// </summary>
    public class Data
    {
        public string Description;
        public string Quantity;
        public string UnitPrice;
        public string Price;
    }
}
