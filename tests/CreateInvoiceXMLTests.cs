/*
 * Runs each sample invoice through signing and checks the result. The constructor makes a
 * throwaway self-signed RSA certificate, writes it as a password-protected PKCS#12 file and builds
 * CreateInvoiceXML from that file. CheckInvoice then reads key values by XPath, checks that the
 * single signature sits in the UBL signature extension and verifies against the certificate, and
 * changes one amount to show that verification fails. Dispose deletes the file.
 */
using eRacun.XML;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own key, certificate file
    /// and CreateInvoiceXML.
    /// </summary>
    public class CreateInvoiceXMLTests : IDisposable
    {
        private const string Password = "test-password";
        /// <summary>
        /// GetTempFileName creates an empty file, which the constructor overwrites with the PKCS#12
        /// data.
        /// </summary>
        private readonly string certificatePath = Path.GetTempFileName();
        private readonly X509Certificate2 certificate;
        private readonly CreateInvoiceXML invoices;

        public CreateInvoiceXMLTests()
        {
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=eRacun test", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                // Valid from yesterday to tomorrow, so the certificate is current whatever the
                // time of day.
                using (X509Certificate2 created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
                {
                    File.WriteAllBytes(certificatePath, created.Export(X509ContentType.Pkcs12, Password));
                    // Loaded from the raw DER only, so this copy holds the public key that the
                    // checks verify with.
                    certificate = X509CertificateLoader.LoadCertificate(created.RawData);
                }
            }
            invoices = new CreateInvoiceXML(certificatePath, Password);
        }

        public void Dispose()
        {
            certificate.Dispose();
            File.Delete(certificatePath);
        }

        [Fact]
        public void StandardRateInvoice()
        {
            // Expects a payable amount of 80, category S on both lines and the VAT scheme for the
            // supplier.
            CheckInvoice(invoices.getSignedInvoice(), "80", "S", "VAT");
        }

        [Fact]
        public void InVatSampleInvoice()
        {
            CheckInvoice(invoices.getSignedInvoiceFINAprimjerUPDVu(), "80", "S", "VAT");
        }

        [Fact]
        public void OutsideVatSystemInvoice()
        {
            // Expects 82, exempt category E on both lines and FRE as the supplier's tax scheme.
            CheckInvoice(invoices.getSignedInvoiceNijeUSustavu(), "82", "E", "FRE");
        }

        [Fact]
        public void ReverseChargeInvoice()
        {
            CheckInvoice(invoices.getSignedInvoiceReverseCharge(), "82", "AE", "VAT");
        }

        [Fact]
        public void ToIndentedStringIndentsAndDeclaresUtf16()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><a><b>1</b></a>");

            string indented = CreateInvoiceXML.ToIndentedString(doc);

            // The declaration says utf-16 even though the source declared utf-8.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>", indented);
            Assert.Contains("<a>" + Environment.NewLine + "  <b>1</b>" + Environment.NewLine + "</a>", indented);
        }

        private void CheckInvoice(byte[] signed, string payableAmount, string lineTaxCategory, string supplierTaxScheme)
        {
            // PreserveWhitespace keeps the signed bytes unchanged; reformatting would break the
            // digest.
            XmlDocument doc = new XmlDocument() { PreserveWhitespace = true };
            doc.LoadXml(Encoding.UTF8.GetString(signed));
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("inv", "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2");
            ns.AddNamespace("cac", "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2");
            ns.AddNamespace("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
            ns.AddNamespace("ext", "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2");
            ns.AddNamespace("sig", "urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2");
            ns.AddNamespace("sac", "urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2");
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);

            Assert.NotNull(doc.SelectSingleNode("/inv:Invoice", ns));
            Assert.Equal(payableAmount, doc.SelectSingleNode("//cac:LegalMonetaryTotal/cbc:PayableAmount", ns).InnerText);
            XmlNodeList categories = doc.SelectNodes("//cac:InvoiceLine/cac:Item/cac:ClassifiedTaxCategory/cbc:ID", ns);
            // Each sample invoice has exactly two lines.
            Assert.Equal(2, categories.Count);
            foreach (XmlNode category in categories)
            {
                Assert.Equal(lineTaxCategory, category.InnerText);
            }
            Assert.Equal(supplierTaxScheme, doc.SelectSingleNode("//cac:AccountingSupplierParty//cac:PartyTaxScheme/cac:TaxScheme/cbc:ID", ns).InnerText);

            Assert.Single(doc.SelectNodes("//ds:Signature", ns));
            XmlNode signature = doc.SelectSingleNode("/inv:Invoice/ext:UBLExtensions/ext:UBLExtension/ext:ExtensionContent/sig:UBLDocumentSignatures/sac:SignatureInformation/ds:Signature", ns);
            SignedXml signedXml = new SignedXml(doc);
            signedXml.LoadXml((XmlElement)signature);
            // Passing true checks only the signature and skips chain building, which a self-signed
            // certificate would fail.
            Assert.True(signedXml.CheckSignature(certificate, true));

            // The Reference covers the whole document, so changing any amount after signing must
            // fail the check.
            doc.SelectSingleNode("//cac:LegalMonetaryTotal/cbc:PayableAmount", ns).InnerText = "1";
            Assert.False(signedXml.CheckSignature(certificate, true));
        }
    }
}
