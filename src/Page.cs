/*
 * Holds one parsed quote: its ID and its two price tables.
 */
using System.Collections.Generic;

namespace PDFParseManager
{
    public class Page
    {
        public string QuoteId;
        public List<Data> NonRecurring;
        public List<Data> Recurring;
    }
}
