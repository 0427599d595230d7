/*
 * Command-line entry point that builds a PDFManager from the given path, calls Parse once, and
 * prints the quote ID and then the non-recurring and monthly recurring rows.
 */
using System;
using System.Collections.Generic;

namespace PDFParseManager
{
    // Parses the quote PDF given as the first argument and prints its ID and price rows.
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Without a path argument it writes usage to standard error and returns exit code 1,
            // and a completed run returns 0.
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <quote.pdf>");
                return 1;
            }

            Page page = new PDFManager(args[0]).Parse();
            Console.WriteLine("Quote ID: " + page.QuoteId);
            Print("Non-Recurring", page.NonRecurring);
            Print("Monthly Recurring", page.Recurring);
            return 0;
        }

        /// <summary>
        /// Writes the title line and then one indented line per record with its four fields joined
        /// by " | ", so an empty list prints only the title.
        /// </summary>
        static void Print(string title, List<Data> records)
        {
            Console.WriteLine(title + ":");
            foreach (Data data in records)
                Console.WriteLine($"  {data.Description} | {data.Quantity} | {data.UnitPrice} | {data.Price}");
        }
    }
}
