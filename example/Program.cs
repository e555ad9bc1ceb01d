/*
 * Checks the OIB given as the first argument, prints the result, then signs each sample invoice
 * with the certificate and password from the second and third arguments. Each signed invoice is
 * saved under its method's name and printed indented.
 */
using Common;
using eRacun.XML;
using System;
using System.IO;
using System.Xml;

// The libraries' example: dotnet run --project example -- <oib> <certificate.p12> <password>
namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string error;
            // Fewer than three arguments throws IndexOutOfRangeException here or at the
            // constructor.
            if (ProvjeraOIBa.OIB_Validacija(args[0], out error))
            {
                Console.WriteLine("OIB " + args[0] + " is valid");
            }
            else
            {
                Console.WriteLine("OIB " + args[0] + ": " + error);
            }

            CreateInvoiceXML invoices = new CreateInvoiceXML(args[1], args[2]);
            // Pairing each method with its nameof keeps the file name in step with the method.
            var methods = new (string Name, Func<byte[]> Sign)[]
            {
                (nameof(invoices.getSignedInvoice), invoices.getSignedInvoice),
                (nameof(invoices.getSignedInvoiceFINAprimjerUPDVu), invoices.getSignedInvoiceFINAprimjerUPDVu),
                (nameof(invoices.getSignedInvoiceNijeUSustavu), invoices.getSignedInvoiceNijeUSustavu),
                (nameof(invoices.getSignedInvoiceReverseCharge), invoices.getSignedInvoiceReverseCharge)
            };

            foreach (var method in methods)
            {
                string fileName = method.Name + ".xml";
                File.WriteAllBytes(fileName, method.Sign());

                // The file keeps the signed bytes; only the printed copy is reindented.
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                Console.WriteLine(fileName);
                Console.WriteLine(CreateInvoiceXML.ToIndentedString(doc));
            }
        }
    }
}
