using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

// Working replacement for the outside hr.fina.eracun.signature signer, with only the members that
// CreateInvoiceXML calls. It puts an enveloped XML signature, made with the client's PKCS#12
// certificate, into the UBL 2.1 signature extension of the document.
namespace hr.fina.eracun.signature
{
    public class UBLSigner
    {
        private const string Ext = "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2";
        private const string Sig = "urn:oasis:names:specification:ubl:schema:xsd:CommonSignatureComponents-2";
        private const string Sac = "urn:oasis:names:specification:ubl:schema:xsd:SignatureAggregateComponents-2";

        private string certificatePath;
        private string certificatePassword;
        private string documentName;

        public UBLSigner(string certificatePath, string certificatePassword, string documentName)
        {
            this.certificatePath = certificatePath;
            this.certificatePassword = certificatePassword;
            this.documentName = documentName;
        }

        /// <summary>
        /// Signs the whole document and returns it as UTF-8 bytes without a byte-order mark. The
        /// document's whitespace is kept as it is, since any reformatting breaks the signature.
        /// </summary>
        public byte[] signUBLDocument(byte[] document)
        {
            using (X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12FromFile(certificatePath, certificatePassword))
            using (RSA key = certificate.GetRSAPrivateKey())
            {
                XmlDocument doc = new XmlDocument() { PreserveWhitespace = true };
                using (MemoryStream stream = new MemoryStream(document))
                {
                    doc.Load(stream);
                }

                XmlElement root = doc.DocumentElement;
                if (root.LocalName != documentName)
                {
                    throw new ArgumentException("The document is not " + documentName + " but " + root.LocalName + ".", nameof(document));
                }

                XmlElement extensions = doc.CreateElement("ext", "UBLExtensions", Ext);
                root.PrependChild(extensions);
                XmlElement content = AppendElement(AppendElement(extensions, "ext", "UBLExtension", Ext), "ext", "ExtensionContent", Ext);
                XmlElement information = AppendElement(AppendElement(content, "sig", "UBLDocumentSignatures", Sig), "sac", "SignatureInformation", Sac);

                SignedXml signedXml = new SignedXml(doc) { SigningKey = key };
                // Exclusive c14n keeps the namespaces declared around the signature out of SignedInfo.
                signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
                signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;

                Reference reference = new Reference("") { DigestMethod = SignedXml.XmlDsigSHA256Url };
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigExcC14NTransform());
                signedXml.AddReference(reference);

                signedXml.KeyInfo = new KeyInfo();
                signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
                signedXml.ComputeSignature();

                information.AppendChild(doc.ImportNode(signedXml.GetXml(), true));

                return Encoding.UTF8.GetBytes(doc.OuterXml);
            }
        }

        private static XmlElement AppendElement(XmlElement parent, string prefix, string localName, string namespaceURI)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(prefix, localName, namespaceURI);
            parent.AppendChild(element);
            return element;
        }
    }
}
