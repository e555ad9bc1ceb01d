/*
 * Builds four fixed sample UBL invoices in memory, serializes each to XML and returns the bytes
 * produced by UBLSigner. Each get method follows the same path: fill an InvoiceType header, attach
 * the supplier and customer parties, payment means, document totals, one tax total and two invoice
 * lines, then serialize to a MemoryStream and hand the stream's bytes to the signer. The
 * certificate path and password given to the constructor are the only state the methods share, and
 * they are read only at signing time, so the methods can be called in any order and any number of
 * times. The samples differ in party identifiers, tax scheme and category, payment codes and line
 * amounts. ToIndentedString is a separate static helper that pretty-prints an XmlDocument.
 */
using EN16931.UBL;
using hr.fina.eracun.signature;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace eRacun.XML
{
    /// <summary>
    /// One method per sample invoice, each rebuilding its whole object graph on every call; apart
    /// from the two credential fields nothing carries over between calls, so results never depend
    /// on earlier calls.
    /// </summary>
    public class CreateInvoiceXML
    {
        /// <summary>
        /// Passed unchanged to every UBLSigner this class creates; it is not checked or opened
        /// here, so a wrong path only shows up when a get method reaches its signing step.
        /// </summary>
        private string clientCertificatePath;
        /// <summary>
        /// Paired with clientCertificatePath and stored exactly as given, null included; it is read
        /// only when a signer is constructed.
        /// </summary>
        private string clientCertificatePassword;

        /// <summary>
        /// Only stores the two values, so constructing with wrong credentials never fails by
        /// itself; the failure, if any, comes from the first signing call.
        /// </summary>
        public CreateInvoiceXML(string clientCertificatePath, string clientCertificatePassword)
        {
            this.clientCertificatePath = clientCertificatePath;
            this.clientCertificatePassword = clientCertificatePassword;
        }

        /// <summary>
        /// Sample with two lines at a 25 percent rate; every amount is a literal, not computed. The
        /// figures agree by hand: 2 lines × 32 = 64 net, 25% of 64 = 16 tax, 64 + 16 = 80 payable.
        /// Changing any line amount means updating the totals, the tax subtotal and the tax total
        /// together.
        /// </summary>
        public byte[] getSignedInvoice()
        {
            InvoiceType testInvoice = new InvoiceType();

            // A new GUID on each call gives every generated invoice a distinct ID even though all
            // other content is identical between calls.
            var uuid = System.Guid.NewGuid();

            testInvoice.ID = new IDType() { Value = uuid.ToString() };
            // DateTime.Now is read separately for the issue date, due date and period start and
            // end, so these values can differ by a few ticks; how much of the time part is written
            // depends on the generated types.
            testInvoice.IssueDate = new IssueDateType() { Value = DateTime.Now };
            // The type code and currency are literal strings passed straight into the XML; nothing
            // here checks them against any code list.
            testInvoice.InvoiceTypeCode = new InvoiceTypeCodeType() { Value = "380" };
            testInvoice.DueDate = new DueDateType() { Value = DateTime.Now };
            testInvoice.DocumentCurrencyCode = new DocumentCurrencyCodeType() { Value = "HRK" };

            // Built as a List and copied to an array because the generated DescriptionCode
            // property is array-typed; it holds exactly one entry.
            var desc = new List<DescriptionCodeType>();
            desc.Add(new DescriptionCodeType() { Value = "3" });
            // A single invoice period whose start and end are both the current time, so the period
            // has zero length.
            testInvoice.InvoicePeriod = new PeriodType[] {
                new PeriodType() {
                    DescriptionCode = desc.ToArray(),
                    StartDate = new StartDateType() {
                        Value = DateTime.Now
                    },
                    EndDate = new EndDateType() {
                        Value = DateTime.Now
                    }
                }
            };


            var paymentTermsNotes = new PaymentTermsType
            {
                Note = new NoteType[] {
                    new NoteType()
                    {
                        Value = "Molimo vas račun uplatiti do navedenog datuma."
                    },
                    new NoteType()
                    {
                        Value = "Nakon valute plaćanja zadržavamo pravo zaračunavanja zakonskih zateznih kamata."
                    }
                }
            };

            // Built on its own and then placed first in the Note array below; the array order is
            // the order the notes are serialized in.
            var note = new NoteType()
            {
                Value = "Napomena na računu"
            };

            // Four notes in fixed order. The issue-time note is fixed text and does not follow the
            // IssueDate set above.
            testInvoice.Note = new NoteType[] {note, new NoteType()
            {
                Value = "Oznaka operatera: Blagajnik1"
            },
            new NoteType()
            {
                Value = "Vrijeme izdavanja: 15:02:23"
            },new NoteType()
            {
                Value = "Odgovorna osoba: Marko Markić"
            } };
            // Both identifiers are literals; the customization string names the EN 16931
            // specification that the UBL types in use implement.
            testInvoice.ProfileID = new ProfileIDType() { Value = "Profile1" };
            var customizationId = new CustomizationIDType() { Value = "urn:cen.eu:en16931:2017" };
            testInvoice.CustomizationID = customizationId;

            // Every amount in this method carries this code in its currencyID attribute, matching
            // DocumentCurrencyCode set above; a currency change needs both.
            var currency = "HRK";

            // This one instance is referenced by both parties' tax schemes and by every tax
            // category in this method, so editing it changes all of them; XmlSerializer writes its
            // content again at each place it is referenced.
            var taxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "VAT" },
                TaxTypeCode = new TaxTypeCodeType() { Value = "S" }
            };

            var freTaxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "FRE" }
            };

            //Prodavatelj
            var supplierParty = new SupplierPartyType();
            // The supplier's company ID without a country prefix; the tax registration below uses
            // the same digits with an HR prefix.
            var companyId = new CompanyIDType() { Value = "12345678903" };

            var party_legal_entity = new PartyLegalEntityType();
            party_legal_entity.CompanyLegalForm = new CompanyLegalFormType() { Value = "doo" };
            party_legal_entity.CompanyID = companyId;

            // party_legal_entity2 refers to the same object as party_legal_entity, so the
            // RegistrationName set through it ends up on the entity that goes into the supplier's
            // PartyLegalEntity array.
            var party_legal_entity2 = party_legal_entity;
            party_legal_entity2.RegistrationName = new RegistrationNameType() { Value = "Primjer d.o.o" };

            // Party must exist before any of its properties are set below; assigning through a
            // null Party would throw NullReferenceException.
            supplierParty.Party = new PartyType();
            supplierParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { party_legal_entity };

            PartyNameType party_name = new PartyNameType();
            party_name.Name = new NameType1() { Value = "naziv" };
            supplierParty.Party.PartyName = new PartyNameType[] { party_name };

            // The supplier's tax registration: prefixed company ID with schemeID "9934" under the
            // shared VAT scheme.
            supplierParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] {
                new PartyTaxSchemeType() {
                    CompanyID =  new CompanyIDType() {
                        Value = "HR12345678903",
                        schemeID = "9934"
                    },
                    TaxScheme = taxScheme
                }
            };

            // EndpointID repeats the unprefixed digits of the company ID and uses the same
            // schemeID as the tax registration; the customer follows the same pattern.
            supplierParty.Party.EndpointID = new EndpointIDType() { Value = "12345678903", schemeID = "9934" };

            // Address parts are built as separate objects; supplier and customer get distinct
            // instances with identical values, so editing one address leaves the other untouched.
            StreetNameType street_name = new StreetNameType() { Value = "Ulica 22" };
            CountryType country = new CountryType()
            {
                Name = new NameType1() { Value = "HRVATSKA" },
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name = new CityNameType() { Value = "Primjerovo" };

            // No PostalZone is set in this sample; the exempt and reverse-charge samples add one.
            supplierParty.Party.PostalAddress = new AddressType()
            {
                StreetName = street_name,
                Country = country,
                CityName = city_name
            };

            testInvoice.AccountingSupplierParty = supplierParty;

            //Kupac
            CustomerPartyType customerParty = new CustomerPartyType();

            // The customer's legal entity carries the HR-prefixed ID in CompanyID, while its
            // EndpointID below uses the digits without prefix.
            var partyLegalEntity = new PartyLegalEntityType();
            partyLegalEntity.RegistrationName = new RegistrationNameType() { Value = "Firma doo" };
            partyLegalEntity.CompanyID = new CompanyIDType() { Value = "HR85821130368" };

            // Created before its properties are filled, for the same reason as the supplier's
            // Party.
            customerParty.Party = new PartyType();
            customerParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { partyLegalEntity };

            // Prefixed company ID with schemeID "9934", the same shape as the supplier's tax
            // registration.
            var party_tax_scheme = new PartyTaxSchemeType();
            party_tax_scheme.CompanyID = new CompanyIDType()
            {
                Value = "HR85821130368",
                schemeID = "9934"
            };
            // The same shared taxScheme instance used by the supplier.
            party_tax_scheme.TaxScheme = taxScheme;

            customerParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] { party_tax_scheme };

            StreetNameType street_name1 = new StreetNameType() { Value = "Ulica 22" };
            CountryType country1 = new CountryType()
            {
                Name = new NameType1() { Value = "HRVATSKA" },
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name1 = new CityNameType() { Value = "Primjerovo" };
            customerParty.Party.PostalAddress = new AddressType()
            {
                Country = country1,
                CityName = city_name1,
                StreetName = street_name1
            };

            // Unprefixed digits with the same schemeID as the supplier endpoint.
            customerParty.Party.EndpointID = new EndpointIDType() { Value = "85821130368", schemeID = "9934" };


            testInvoice.AccountingCustomerParty = customerParty;

            // One payment means holding an instruction note, a code and the payee account.
            var paymentMeans = new PaymentMeansType();

            paymentMeans.InstructionNote = new InstructionNoteType[] {
                new InstructionNoteType() {
                    Value = "VIRMAN" }};

            // The payment means code is a literal; the second sample uses the same value, the
            // other two use "42".
            paymentMeans.PaymentMeansCode = new PaymentMeansCodeType() { Value = "30" };

            // The account ID and branch ID are written as literal text, label included, not split
            // into separate fields.
            paymentMeans.PayeeFinancialAccount = new FinancialAccountType()
            {
                ID = new IDType() { Value = "IBAN: HR1210010051863000160" },
                Name = new NameType1() { Value = "Žiro račun" },
                FinancialInstitutionBranch = new BranchType()
                {
                    ID = new IDType() { Value = "SWIFT/BUIC:" },
                }
            };

            // The invoice gets a one-element array holding the payment means built above.
            testInvoice.PaymentMeans = new PaymentMeansType[] {
                paymentMeans
            };
            // This single empty line is a placeholder: InvoiceLine is replaced by the two built
            // lines before serialization. LineCountNumeric 2 matches those two lines, not this
            // one.
            var invoiceLine = new InvoiceLineType();
            testInvoice.InvoiceLine = new InvoiceLineType[] { invoiceLine };
            testInvoice.LineCountNumeric = new LineCountNumericType() { Value = 2 };

            // LineExtensionAmount 64 is the sum of the two line amounts (32 + 32).
            // AllowanceTotalAmount is 0 because each line's 8 discount is already inside its 32.
            // TaxExclusive 64, TaxInclusive 64 + 16 = 80, Payable 80 − prepaid 0 = 80.
            MonetaryTotalType monetaryTotal = new MonetaryTotalType();
            // Convert.ToDecimal parses with the current culture, but these strings are plain
            // integers with no separators, so they give the same value under any culture.
            monetaryTotal.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("64"), currencyID = currency };
            monetaryTotal.AllowanceTotalAmount = new AllowanceTotalAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.TaxExclusiveAmount = new TaxExclusiveAmountType() { Value = Convert.ToDecimal("64"), currencyID = currency };
            monetaryTotal.TaxInclusiveAmount = new TaxInclusiveAmountType() { Value = Convert.ToDecimal("80"), currencyID = currency };
            monetaryTotal.PrepaidAmount = new PrepaidAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.PayableAmount = new PayableAmountType() { Value = Convert.ToDecimal("80"), currencyID = currency };
            testInvoice.LegalMonetaryTotal = monetaryTotal;

            // 16 is 25% of the taxable 64; the same variable feeds both the subtotal and the
            // total, so the two tax amounts always agree.
            decimal taxAmount = Convert.ToDecimal("16");
            TaxTotalType taxTotal = new TaxTotalType();
            TaxSubtotalType taxSubtotal = new TaxSubtotalType();
            // TaxableAmount equals TaxExclusiveAmount above, since all of the net amount falls in
            // this one category.
            taxSubtotal.TaxableAmount = new TaxableAmountType() { Value = Convert.ToDecimal("64"), currencyID = currency };
            taxSubtotal.TaxAmount = new TaxAmountType() { Value = taxAmount, currencyID = currency };
            // Same category ID and percent as the line categories, so lines and subtotal fall into
            // one tax group.
            taxSubtotal.TaxCategory = new TaxCategoryType()
            {
                ID = new IDType() { Value = "S" },
                Percent = new PercentType1() { Value = Convert.ToDecimal("25") },
                PerUnitAmount = new PerUnitAmountType() { currencyID = currency, Value = Convert.ToDecimal("25") },
                TaxScheme = taxScheme,
            };

            // One subtotal is enough because both lines share the same category and rate.
            taxTotal.TaxSubtotal = new TaxSubtotalType[] { taxSubtotal };
            taxTotal.TaxAmount = new TaxAmountType() { Value = taxAmount, currencyID = currency };
            testInvoice.TaxTotal = new TaxTotalType[] { taxTotal };


            // Shared by the invoiced quantity and the base quantity of every line in this method.
            string unitCode = "C62";
            // Lines are collected in a list and copied to the invoice once both are built.
            List<InvoiceLineType> InvoiceLines = new List<InvoiceLineType>();
            InvoiceLineType il = new InvoiceLineType();
            il.ID = new IDType() { Value = "1" };
            // Quantity 1 at a price of 32 for base quantity 1 gives the 32 line amount on the next
            // line.
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency };
            // Line-level allowance: base 40 at factor 20 gives 40 × 20 / 100 = 8, and 40 − 8 = 32
            // is the LineExtensionAmount above. ChargeIndicator false marks it as an allowance
            // rather than a charge.
            il.AllowanceCharge = new AllowanceChargeType[] {
                new AllowanceChargeType() {
                    AllowanceChargeReason = new AllowanceChargeReasonType[] {
                        new AllowanceChargeReasonType() {
                            Value = "Popust na stavku"
                        }
                    },
                    ChargeIndicator = new ChargeIndicatorType() { Value = false },
                    BaseAmount = new BaseAmountType() { Value =Convert.ToDecimal("40"),  currencyID = currency },
                    MultiplierFactorNumeric = new MultiplierFactorNumericType() { Value = Convert.ToDecimal("20") },
                    Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID = currency }
                }
            };

            // The price repeats the same 8-from-40 allowance inside its own AllowanceCharge, with
            // ID "VAT" and no multiplier, alongside the line-level one.
            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value =Convert.ToDecimal("32"), currencyID = currency },
                AllowanceCharge = new AllowanceChargeType[] {
                    new AllowanceChargeType() {
                        AllowanceChargeReason = new AllowanceChargeReasonType[] {
                            new AllowanceChargeReasonType() {
                                Value = "Popust na stavku"
                            }
                        },
                        ChargeIndicator = new ChargeIndicatorType() { Value = false },
                        ID = new IDType() { Value = "VAT" },
                        Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID =currency },
                        BaseAmount = new BaseAmountType() { Value = Convert.ToDecimal("40")  , currencyID = currency }
                    }
                },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla1" }
            };

            // Each line builds its own category instance with the same values; the exempt and
            // reverse-charge samples instead share one instance across both lines.
            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
                new TaxCategoryType() {
                    Percent = new PercentType1() { Value = Convert.ToDecimal("25") },
                    ID =  new IDType() { Value = "S" },
                    TaxScheme = taxScheme
                }
            };

            il.Item.Name = new NameType1() { Value = "Artikal 1" };

            // The list keeps this object's reference, so pointing il at a new object below does
            // not disturb the first line.
            InvoiceLines.Add(il);

            il = new InvoiceLineType();
            il.ID = new IDType() { Value = "2" };
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency };
            il.AllowanceCharge = new AllowanceChargeType[] {
                new AllowanceChargeType() {
                    AllowanceChargeReason = new AllowanceChargeReasonType[] {
                        new AllowanceChargeReasonType() {
                            Value = "Popust na stavku"
                        }
                    },
                    ChargeIndicator = new ChargeIndicatorType() { Value = false },
                    BaseAmount = new BaseAmountType() { Value =Convert.ToDecimal("40"),  currencyID = currency },
                    MultiplierFactorNumeric = new MultiplierFactorNumericType() { Value = Convert.ToDecimal("20") },
                    Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID = currency }
                }
            };

            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value =Convert.ToDecimal("32"), currencyID = currency },
                AllowanceCharge = new AllowanceChargeType[] {
                    new AllowanceChargeType() {
                        AllowanceChargeReason = new AllowanceChargeReasonType[] {
                            new AllowanceChargeReasonType() {
                                Value = "Popust na stavku"
                            }
                        },
                        ChargeIndicator = new ChargeIndicatorType() { Value = false },
                        ID = new IDType() { Value = "VAT" },
                        Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID =currency },
                        BaseAmount = new BaseAmountType() { Value = Convert.ToDecimal("40")  , currencyID = currency }
                    }
                },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla2" }
            };

            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
                new TaxCategoryType() {
                    Percent = new PercentType1() { Value = Convert.ToDecimal("25") },
                    ID =  new IDType() { Value = "S" },
                    TaxScheme = taxScheme
                }
            };

            il.Item.Name = new NameType1() { Value = "Artikal 2" };

            InvoiceLines.Add(il);

            // Replaces the placeholder array; lines are written in list order, so IDs 1 and 2
            // appear in that order.
            testInvoice.InvoiceLine = InvoiceLines.ToArray();

            // Prefix map for XmlSerializer: elements in these three UBL namespaces are written
            // with the cac, cbc and ext prefixes.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("cac", "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2");
            ns.Add("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
            ns.Add("ext", "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2");

            // The stream lives only inside this block; ToArray copies its bytes before disposal,
            // so the signer's input does not depend on the stream afterwards.
            using (MemoryStream stream = new MemoryStream())
            {
                // A new XmlSerializer for InvoiceType is constructed on every call.
                XmlSerializer serializer = new XmlSerializer(typeof(InvoiceType));
                serializer.Serialize(stream, testInvoice, ns);
                // Rewinds so XmlDocument.Load reads from the start; left at the end, Load would
                // find no content and throw.
                stream.Position = 0;

                XmlDocument doc = new XmlDocument();
                // Load throws XmlException if the serializer output is not well-formed, so signing
                // is reached only with parseable XML.
                doc.Load(stream);

                string rawXml = doc.InnerXml;

                string patternToRemove = "\\\"";

                rawXml.Replace(patternToRemove, "");

                var transformerFactory = new com.sun.org.apache.xalan.@internal.xsltc.trax.TransformerFactoryImpl();

                // The signer receives the path and password stored by the constructor plus the
                // string "Invoice".
                UBLSigner signer = new UBLSigner(this.clientCertificatePath, this.clientCertificatePassword, "Invoice");

                // ToArray returns the whole buffer regardless of Position, so the signer gets
                // exactly the bytes the serializer wrote; the XmlDocument loaded above is not what
                // gets signed.
                var signedInvoice = signer.signUBLDocument(stream.ToArray());

                // The signer's result is returned as-is to the caller.
                return signedInvoice;
            }
        }

        /// <summary>
        /// Same construction and the same 64/16/80 amounts as getSignedInvoice. Differences: both
        /// parties' tax-registration IDs carry no schemeID, the payment means gets a second
        /// instruction note that replaces the first, and a PaymentID is added.
        /// </summary>
        public byte[] getSignedInvoiceFINAprimjerUPDVu()
        {
            InvoiceType testInvoice = new InvoiceType();

            var uuid = System.Guid.NewGuid();

            // New GUID per call, as in the first sample.
            testInvoice.ID = new IDType() { Value = uuid.ToString() };
            // Each DateTime.Now read here is separate, so issue date, due date and period bounds
            // can differ slightly.
            testInvoice.IssueDate = new IssueDateType() { Value = DateTime.Now };
            testInvoice.InvoiceTypeCode = new InvoiceTypeCodeType() { Value = "380" };
            testInvoice.DueDate = new DueDateType() { Value = DateTime.Now };
            testInvoice.DocumentCurrencyCode = new DocumentCurrencyCodeType() { Value = "HRK" };

            var desc = new List<DescriptionCodeType>();
            desc.Add(new DescriptionCodeType() { Value = "3" });
            testInvoice.InvoicePeriod = new PeriodType[] {
                new PeriodType() {
                    DescriptionCode = desc.ToArray(),
                    StartDate = new StartDateType() {
                        Value = DateTime.Now
                    },
                    EndDate = new EndDateType() {
                        Value = DateTime.Now
                    }
                }
            };

            var paymentTermsNotes = new PaymentTermsType
            {
                Note = new NoteType[] {
                    new NoteType()
                    {
                        Value = "Molimo vas račun uplatiti do navedenog datuma."
                    },
                    new NoteType()
                    {
                        Value = "Nakon valute plaćanja zadržavamo pravo zaračunavanja zakonskih zateznih kamata."
                    }
                }
            };

            var note = new NoteType()
            {
                Value = "Napomena na računu"
            };
            testInvoice.Note = new NoteType[] {note, new NoteType()
            {
                Value = "Oznaka operatera: Blagajnik1"
            },
            new NoteType()
            {
                Value = "Vrijeme izdavanja: 15:02:23"
            },new NoteType()
            {
                Value = "Odgovorna osoba: Marko Markić"
            } };
            // Same profile and customization literals as the first sample.
            testInvoice.ProfileID = new ProfileIDType() { Value = "Profile1" };
            var customizationId = new CustomizationIDType() { Value = "urn:cen.eu:en16931:2017" };
            testInvoice.CustomizationID = customizationId;

            var currency = "HRK";

            // Shared by both parties and every tax category in this method, as in the first
            // sample.
            var taxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "VAT" },
                TaxTypeCode = new TaxTypeCodeType() { Value = "S" }
            };

            var freTaxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "FRE" }
            };

            //Prodavatelj
            var supplierParty = new SupplierPartyType();
            var companyId = new CompanyIDType() { Value = "12345678903" };

            var party_legal_entity = new PartyLegalEntityType();
            party_legal_entity.CompanyLegalForm = new CompanyLegalFormType() { Value = "doo" };
            party_legal_entity.CompanyID = companyId;

            // Same alias as in the first sample: the RegistrationName lands on the single supplier
            // legal entity.
            var party_legal_entity2 = party_legal_entity;
            party_legal_entity2.RegistrationName = new RegistrationNameType() { Value = "Primjer d.o.o" };

            supplierParty.Party = new PartyType();
            supplierParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { party_legal_entity };

            PartyNameType party_name = new PartyNameType();
            party_name.Name = new NameType1() { Value = "naziv" };
            supplierParty.Party.PartyName = new PartyNameType[] { party_name };

            // Unlike the first sample, this company ID has no schemeID attribute.
            supplierParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] {
                new PartyTaxSchemeType() {
                    CompanyID =  new CompanyIDType() {
                         Value = "HR12345678903",
                    },
                    TaxScheme = taxScheme
                }
            };

            // Endpoint still carries schemeID "9934" even though the tax registration above does
            // not.
            supplierParty.Party.EndpointID = new EndpointIDType() { Value = "12345678903", schemeID = "9934" };

            StreetNameType street_name = new StreetNameType() { Value = "Ulica 22" };
            CountryType country = new CountryType()
            {
                Name = new NameType1() { Value = "HRVATSKA" },
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name = new CityNameType() { Value = "Primjerovo" };

            supplierParty.Party.PostalAddress = new AddressType()
            {
                StreetName = street_name,
                Country = country,
                CityName = city_name
            };

            testInvoice.AccountingSupplierParty = supplierParty;

            //Kupac
            CustomerPartyType customerParty = new CustomerPartyType();

            var partyLegalEntity = new PartyLegalEntityType();
            partyLegalEntity.RegistrationName = new RegistrationNameType() { Value = "Firma doo" };
            partyLegalEntity.CompanyID = new CompanyIDType() { Value = "HR85821130368" };

            customerParty.Party = new PartyType();
            customerParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { partyLegalEntity };

            var party_tax_scheme = new PartyTaxSchemeType();
            // The customer's tax-registration ID likewise carries no schemeID in this sample.
            party_tax_scheme.CompanyID = new CompanyIDType() { 
                Value = "HR85821130368"
            };
            party_tax_scheme.TaxScheme = taxScheme;

            customerParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] {party_tax_scheme};

            StreetNameType street_name1 = new StreetNameType() { Value = "Ulica 22" };
            CountryType country1 = new CountryType()
            {
                Name = new NameType1() { Value = "HRVATSKA" },
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name1 = new CityNameType() { Value = "Primjerovo" };
            customerParty.Party.PostalAddress = new AddressType()
            {
                Country = country1,
                CityName = city_name1,
                StreetName = street_name1
            };

            customerParty.Party.EndpointID = new EndpointIDType() { Value = "85821130368", schemeID = "9934" };


            testInvoice.AccountingCustomerParty = customerParty;

            var paymentMeans = new PaymentMeansType();

            // InstructionNote is assigned again further down, and that later array replaces this
            // one, so the serialized note is the later text.
            paymentMeans.InstructionNote = new InstructionNoteType[] {
                new InstructionNoteType() {
                    Value = "VIRMAN" }};

            paymentMeans.PaymentMeansCode = new PaymentMeansCodeType() { Value = "30" };

            paymentMeans.PayeeFinancialAccount = new FinancialAccountType()
            {
                ID = new IDType() { Value = "IBAN: HR1210010051863000160" },
                Name = new NameType1() { Value = "Žiro račun" },
                FinancialInstitutionBranch = new BranchType()
                {
                    ID = new IDType() { Value = "SWIFT/BUIC:" },
                }
            };

            // Replaces the earlier instruction-note array; only this text reaches the output.
            paymentMeans.InstructionNote = new InstructionNoteType[] {
                new InstructionNoteType() {
                    Value = "Platiti do navedenog datuma!" }};

            // A single payment ID, written as the literal string given.
            paymentMeans.PaymentID = new PaymentIDType[]
            {
                new PaymentIDType() {
                    Value ="HR00 001-1918"
            }
            };

            testInvoice.PaymentMeans = new PaymentMeansType[] {
                paymentMeans
            };
            // Placeholder line, replaced before serialization; LineCountNumeric 2 counts the two
            // real lines.
            var invoiceLine = new InvoiceLineType();
            testInvoice.InvoiceLine = new InvoiceLineType[] { invoiceLine };
            testInvoice.LineCountNumeric = new LineCountNumericType() { Value = 2 };

            // Same totals as the first sample: 32 + 32 = 64 net, 64 + 16 = 80 inclusive, 80
            // payable.
            MonetaryTotalType monetaryTotal = new MonetaryTotalType();
            monetaryTotal.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("64"), currencyID = currency };
            monetaryTotal.AllowanceTotalAmount = new AllowanceTotalAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.TaxExclusiveAmount = new TaxExclusiveAmountType() { Value = Convert.ToDecimal("64"), currencyID = currency };
            monetaryTotal.TaxInclusiveAmount = new TaxInclusiveAmountType() { Value = Convert.ToDecimal("80"), currencyID = currency };
            monetaryTotal.PrepaidAmount = new PrepaidAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.PayableAmount = new PayableAmountType() { Value = Convert.ToDecimal("80"), currencyID = currency };
            testInvoice.LegalMonetaryTotal = monetaryTotal;

            // 25% of 64; the one variable feeds both subtotal and total.
            decimal taxAmount = Convert.ToDecimal("16");
            TaxTotalType taxTotal = new TaxTotalType();
            TaxSubtotalType taxSubtotal = new TaxSubtotalType();
            taxSubtotal.TaxableAmount = new TaxableAmountType() { Value = Convert.ToDecimal("64"), currencyID = currency };
            taxSubtotal.TaxAmount = new TaxAmountType() { Value = taxAmount, currencyID = currency };
            taxSubtotal.TaxCategory = new TaxCategoryType()
            {
                ID = new IDType() { Value = "S" },
                Percent = new PercentType1() { Value = Convert.ToDecimal("25") },
                PerUnitAmount = new PerUnitAmountType() { currencyID = currency, Value = Convert.ToDecimal("25") },
                TaxScheme = taxScheme,
            };

            taxTotal.TaxSubtotal = new TaxSubtotalType[] { taxSubtotal };
            taxTotal.TaxAmount = new TaxAmountType() { Value = taxAmount, currencyID = currency };
            testInvoice.TaxTotal = new TaxTotalType[] { taxTotal };


            // The two lines below repeat the first sample's lines exactly, allowances included.
            string unitCode = "C62";
            List<InvoiceLineType> InvoiceLines = new List<InvoiceLineType>();
            InvoiceLineType il = new InvoiceLineType();
            il.ID = new IDType() { Value = "1" };
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency };
            il.AllowanceCharge = new AllowanceChargeType[] {
                new AllowanceChargeType() {
                    AllowanceChargeReason = new AllowanceChargeReasonType[] {
                        new AllowanceChargeReasonType() {
                            Value = "Popust na stavku"
                        }
                    },
                    ChargeIndicator = new ChargeIndicatorType() { Value = false },
                    BaseAmount = new BaseAmountType() { Value =Convert.ToDecimal("40"),  currencyID = currency },
                    MultiplierFactorNumeric = new MultiplierFactorNumericType() { Value = Convert.ToDecimal("20") },
                    Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID = currency }
                }
            };

            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value =Convert.ToDecimal("32"), currencyID = currency },
                AllowanceCharge = new AllowanceChargeType[] {
                    new AllowanceChargeType() {
                        AllowanceChargeReason = new AllowanceChargeReasonType[] {
                            new AllowanceChargeReasonType() {
                                Value = "Popust na stavku"
                            }
                        },
                        ChargeIndicator = new ChargeIndicatorType() { Value = false },
                        ID = new IDType() { Value = "VAT" },
                        Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID =currency },
                        BaseAmount = new BaseAmountType() { Value = Convert.ToDecimal("40")  , currencyID = currency }
                    }
                },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla1" }
            };

            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
                new TaxCategoryType() {
                    Percent = new PercentType1() { Value = Convert.ToDecimal("25") },
                    ID =  new IDType() { Value = "S" },
                    TaxScheme = taxScheme
                }
            };

            il.Item.Name = new NameType1() { Value = "Artikal 1" };

            InvoiceLines.Add(il);

            il = new InvoiceLineType();
            il.ID = new IDType() { Value = "2" };
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency };
            il.AllowanceCharge = new AllowanceChargeType[] {
                new AllowanceChargeType() {
                    AllowanceChargeReason = new AllowanceChargeReasonType[] {
                        new AllowanceChargeReasonType() {
                            Value = "Popust na stavku"
                        }
                    },
                    ChargeIndicator = new ChargeIndicatorType() { Value = false },
                    BaseAmount = new BaseAmountType() { Value =Convert.ToDecimal("40"),  currencyID = currency },
                    MultiplierFactorNumeric = new MultiplierFactorNumericType() { Value = Convert.ToDecimal("20") },
                    Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID = currency }
                }
            };

            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value =Convert.ToDecimal("32"), currencyID = currency },
                AllowanceCharge = new AllowanceChargeType[] {
                    new AllowanceChargeType() {
                        AllowanceChargeReason = new AllowanceChargeReasonType[] {
                            new AllowanceChargeReasonType() {
                                Value = "Popust na stavku"
                            }
                        },
                        ChargeIndicator = new ChargeIndicatorType() { Value = false },
                        ID = new IDType() { Value = "VAT" },
                        Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID =currency },
                        BaseAmount = new BaseAmountType() { Value = Convert.ToDecimal("40")  , currencyID = currency }
                    }
                },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla2" }
            };

            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
                new TaxCategoryType() {
                    Percent = new PercentType1() { Value = Convert.ToDecimal("25") },
                    ID =  new IDType() { Value = "S" },
                    TaxScheme = taxScheme
                }
            };

            il.Item.Name = new NameType1() { Value = "Artikal 2" };

            InvoiceLines.Add(il);

            // Writes the two lines in list order, replacing the placeholder.
            testInvoice.InvoiceLine = InvoiceLines.ToArray();

            // Same prefix map as the first sample.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("cac", "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2");
            ns.Add("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
            ns.Add("ext", "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2");


            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(InvoiceType));
                serializer.Serialize(stream, testInvoice, ns);
                // Rewind before Load, otherwise Load reads nothing and throws.
                stream.Position = 0;

                XmlDocument doc = new XmlDocument();
                // Throws XmlException on malformed output, so only parseable XML reaches the
                // signer.
                doc.Load(stream);

                string rawXml = doc.InnerXml;

                string patternToRemove = "\\\"";

                rawXml.Replace(patternToRemove, "");

                var transformerFactory = new com.sun.org.apache.xalan.@internal.xsltc.trax.TransformerFactoryImpl();

                // Same signer arguments as the first sample.
                UBLSigner signer = new UBLSigner(this.clientCertificatePath, this.clientCertificatePassword, "Invoice");

                // Signs the bytes straight from the serializer, not the loaded XmlDocument.
                var signedInvoice = signer.signUBLDocument(stream.ToArray());

                return signedInvoice;
            }
        }

        /// <summary>
        /// Tax-exempt sample: the supplier is registered under a "FRE" scheme, every line uses
        /// category "E" at 0 percent, and the subtotal carries an exemption reason. Two lines of 32
        /// and 50 make 82 with no tax. Parties gain PartyIdentification and PostalZone and drop
        /// country names, the payment code is "42", an empty PaymentTerms is attached, and the
        /// signed bytes are parsed again before returning.
        /// </summary>
        public byte[] getSignedInvoiceNijeUSustavu()
        {
            InvoiceType testInvoice = new InvoiceType();

            var uuid = System.Guid.NewGuid();

            // New GUID per call.
            testInvoice.ID = new IDType() { Value = uuid.ToString() };
            // Separate DateTime.Now reads for each date, as in the other samples.
            testInvoice.IssueDate = new IssueDateType() { Value = DateTime.Now };
            testInvoice.InvoiceTypeCode = new InvoiceTypeCodeType() { Value = "380" };
            testInvoice.DueDate = new DueDateType() { Value = DateTime.Now };
            testInvoice.DocumentCurrencyCode = new DocumentCurrencyCodeType() { Value = "HRK" };

            var desc = new List<DescriptionCodeType>();
            desc.Add(new DescriptionCodeType() { Value = "3" });
            testInvoice.InvoicePeriod = new PeriodType[] {
                new PeriodType() {
                    DescriptionCode = desc.ToArray(),
                    StartDate = new StartDateType() {
                        Value = DateTime.Now
                    },
                    EndDate = new EndDateType() {
                        Value = DateTime.Now
                    }
                }
            };

            var paymentTermsNotes = new PaymentTermsType
            {
                Note = new NoteType[] {
                    new NoteType()
                    {
                        Value = "Molimo vas račun uplatiti do navedenog datuma."
                    },
                    new NoteType()
                    {
                        Value = "Nakon valute plaćanja zadržavamo pravo zaračunavanja zakonskih zateznih kamata."
                    }
                }
            };

            var note = new NoteType()
            {
                Value = "Napomena na računu"
            };
            testInvoice.Note = new NoteType[] {note, new NoteType()
            {
                Value = "Oznaka operatera: Blagajnik1"
            },
            new NoteType()
            {
                Value = "Vrijeme izdavanja: 15:02:23"
            },new NoteType()
        
            {
                Value = "Odgovorna osoba: Marko Markić"
            } };

            // Same profile and customization literals as the other samples.
            testInvoice.ProfileID = new ProfileIDType() { Value = "Profile1" };
            var customizationId = new CustomizationIDType() { Value = "urn:cen.eu:en16931:2017" };
            testInvoice.CustomizationID = customizationId;

            var currency = "HRK";

            // Here freTaxScheme is the "FRE" scheme and taxScheme is "VAT" with type "S". The
            // customer is given taxScheme, while the supplier gets its own new "FRE" instance.
            var freTaxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "FRE" }
            };

            // Here taxScheme serves only the customer's tax registration; the tax categories below
            // build their own VAT schemes without TaxTypeCode.
            var taxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "VAT" },
                TaxTypeCode = new TaxTypeCodeType() { Value = "S" }
            };

      

            //Prodavatelj
            var supplierParty = new SupplierPartyType();
            // Unprefixed company ID; the reverse-charge sample uses the HR-prefixed form for the
            // same field.
            var companyId = new CompanyIDType() { Value = "12345678903" };

            var party_legal_entity = new PartyLegalEntityType();
            party_legal_entity.CompanyLegalForm = new CompanyLegalFormType() { Value = "Primjer doo upisan je u trgovačkom sudu u" };
            party_legal_entity.CompanyID = companyId;

            // Alias of party_legal_entity, so the RegistrationName set here lands on the entity in
            // the supplier's array.
            var party_legal_entity2 = party_legal_entity;
            party_legal_entity2.RegistrationName = new RegistrationNameType() { Value = "Primjer d.o.o" };

            supplierParty.Party = new PartyType();

            // PartyIdentification joins scheme and number in one string with a colon, while
            // EndpointID keeps them apart as value and schemeID.
            supplierParty.Party.PartyIdentification = new PartyIdentificationType[] {
                 new PartyIdentificationType() {
                        ID = new IDType() { Value = "9934:12345678903" }
                },
            };

            supplierParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { party_legal_entity };

            PartyNameType party_name = new PartyNameType();
            party_name.Name = new NameType1() { Value = "naziv" };
            supplierParty.Party.PartyName = new PartyNameType[] { party_name };

            // The supplier's tax-registration ID carries no HR prefix here, unlike the
            // reverse-charge sample.
            supplierParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] {
                new PartyTaxSchemeType() {
                    CompanyID =  new CompanyIDType() {
                         Value = "12345678903",
                    },
                    TaxScheme = new TaxSchemeType {
                         ID = new IDType() { Value = "FRE" }
                    }
                }
            };

            supplierParty.Party.EndpointID = new EndpointIDType() { Value = "12345678903", schemeID = "9934" };

            StreetNameType street_name = new StreetNameType() { Value = "Ulica 22" };
            // Country carries only the identification code; no Name element is written in this
            // sample.
            CountryType country = new CountryType()
            {
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name = new CityNameType() { Value = "Primjerovo" };

            // PostalZone is set here, which the first two samples omit.
            supplierParty.Party.PostalAddress = new AddressType()
            {
                StreetName = street_name,
                Country = country,
                CityName = city_name,
                PostalZone = new PostalZoneType { Value = "10999" }
            };

            testInvoice.AccountingSupplierParty = supplierParty;

            //Kupac
            CustomerPartyType customerParty = new CustomerPartyType();

            var partyLegalEntity = new PartyLegalEntityType();
            partyLegalEntity.RegistrationName = new RegistrationNameType() { Value = "Fina d.d." };
            // Unprefixed digits here, while the customer's tax registration below uses the
            // HR-prefixed form.
            partyLegalEntity.CompanyID = new CompanyIDType() { Value = "85821130368" };

            customerParty.Party = new PartyType();

            // Same scheme-colon-number form as the supplier's PartyIdentification.
            customerParty.Party.PartyIdentification = new PartyIdentificationType[] {
                 new PartyIdentificationType() {
                        ID = new IDType() { Value = "9934:85821130368" }
                },
            };

            customerParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { partyLegalEntity };

            // Trading name kept separate from the registration name above, written as given,
            // trailing space included.
            customerParty.Party.PartyName = new PartyNameType[] {
                new PartyNameType() {
                    Name = new NameType1{ Value = "Firma " }
                }
            };

            var party_tax_scheme = new PartyTaxSchemeType();
            // Prefixed ID under the shared VAT scheme; only the customer uses taxScheme in this
            // sample.
            party_tax_scheme.CompanyID = new CompanyIDType() { Value = "HR85821130368" };
            party_tax_scheme.TaxScheme = taxScheme;

            customerParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] { party_tax_scheme };

            StreetNameType street_name1 = new StreetNameType() { Value = "Ulica 22" };
            CountryType country1 = new CountryType()
            {
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name1 = new CityNameType() { Value = "Primjerovo" };
            customerParty.Party.PostalAddress = new AddressType()
            {
                Country = country1,
                CityName = city_name1,
                StreetName = street_name1,
                PostalZone = new PostalZoneType { Value = "10999" }
            };

            customerParty.Party.EndpointID = new EndpointIDType() { Value = "85821130368", schemeID = "9934" };


            testInvoice.AccountingCustomerParty = customerParty;

            PaymentMeansType paymentMeans = new PaymentMeansType();

            // Unlike the second sample, this note is not replaced later, so it is the one written.
            paymentMeans.InstructionNote = new InstructionNoteType[] {
                new InstructionNoteType() {
                    Value = "VIRMAN" }};

            // Payment means code "42", shared with the reverse-charge sample.
            paymentMeans.PaymentMeansCode = new PaymentMeansCodeType() { Value = "42" };

            paymentMeans.PayeeFinancialAccount = new FinancialAccountType()
            {
                ID = new IDType() { Value = "IBAN: HR1210010051863000160" },
                Name = new NameType1() { Value = "Žiro račun" },
                FinancialInstitutionBranch = new BranchType()
                {
                    ID = new IDType() { Value = "SWIFT/BUIC:" },
                }
            };

            // One payment ID, the same literal as in the second sample.
            paymentMeans.PaymentID = new PaymentIDType[]
             {
                new PaymentIDType() {
                    Value ="HR00 001-1918"
            }
             };

            testInvoice.PaymentMeans = new PaymentMeansType[] {
                paymentMeans
            };

            // A PaymentTerms with no properties set, attached as the only element of the array.
            PaymentTermsType paymentterms = new PaymentTermsType();
            testInvoice.PaymentTerms = new PaymentTermsType[]
            {
                paymentterms
            };

      

            MonetaryTotalType monetaryTotal = new MonetaryTotalType();
            monetaryTotal.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            monetaryTotal.AllowanceTotalAmount = new AllowanceTotalAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.TaxExclusiveAmount = new TaxExclusiveAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            monetaryTotal.TaxInclusiveAmount = new TaxInclusiveAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            monetaryTotal.PrepaidAmount = new PrepaidAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.PayableAmount = new PayableAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            testInvoice.LegalMonetaryTotal = monetaryTotal;

            // Exemption reason text used only by the subtotal category, not by the lines.
            var taxExemptionReason = new TaxExemptionReasonType[]
            {
                new TaxExemptionReasonType() {
                    Value = "Nije u susutavu"
                }
            };

            TaxExemptionReasonCodeType taxExemptionReasonCode = new TaxExemptionReasonCodeType() { Value = "O" };


            TaxTotalType taxTotal = new TaxTotalType();

            TaxSubtotalType taxSubtotal = new TaxSubtotalType();
            // Taxable 82 equals TaxExclusiveAmount; at 0 percent the tax amount is 0.
            taxSubtotal.TaxableAmount = new TaxableAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            taxSubtotal.TaxAmount = new TaxAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            // subtotalTaxCategory carries the exemption reason and is used only in the document-level
            // subtotal. lineTaxCategory has no reason and is shared by both lines, so both lines
            // serialize the same category.
            TaxCategoryType subtotalTaxCategory = new TaxCategoryType()
            {
                ID = new IDType() { Value = "E" },
                Percent = new PercentType1() { Value = Convert.ToDecimal("0") },
                TaxScheme = new TaxSchemeType
                {
                     ID = new IDType { Value = "VAT" },
                },
                TaxExemptionReason = taxExemptionReason
            };


            // Builds its own VAT scheme without TaxTypeCode instead of reusing the shared
            // taxScheme.
            TaxCategoryType lineTaxCategory = new TaxCategoryType()
            {
                ID = new IDType() { Value = "E" },
                Percent = new PercentType1() { Value = Convert.ToDecimal("0") },
                TaxScheme = new TaxSchemeType
                {
                     ID = new IDType { Value = "VAT" },
                },
            };

            // The subtotal gets the category that carries the exemption reason.
            taxSubtotal.TaxCategory = subtotalTaxCategory;

            taxTotal.TaxSubtotal = new TaxSubtotalType[] { taxSubtotal };
            
            // The total tax of 0 matches the single subtotal's tax.
            taxTotal.TaxAmount = new TaxAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            testInvoice.TaxTotal = new TaxTotalType[] { taxTotal };

            // Shared unit code for all quantities in this method.
            string unitCode = "C62";
            List<InvoiceLineType> InvoiceLines = new List<InvoiceLineType>();
            InvoiceLineType il = new InvoiceLineType();
            il.ID = new IDType() { Value = "1" };
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency };
            il.AllowanceCharge = new AllowanceChargeType[] {
                new AllowanceChargeType() {
                    AllowanceChargeReason = new AllowanceChargeReasonType[] {
                        new AllowanceChargeReasonType() {
                            Value = "Popust na stavku"
                        }
                    },
                    ChargeIndicator = new ChargeIndicatorType() { Value = false },
                    BaseAmount = new BaseAmountType() { Value =Convert.ToDecimal("40"),  currencyID = currency },
                    MultiplierFactorNumeric = new MultiplierFactorNumericType() { Value = Convert.ToDecimal("20") },
                    Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID = currency }
                }
            };

            // No price-level allowance here, unlike the first two samples; just 32 per base
            // quantity 1.
            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla1" }
            };

            // References the shared lineTaxCategory.
            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
                lineTaxCategory
            };

            il.Item.Name = new NameType1() { Value = "Artikal 1" };

            // Stored by reference before il is reused.
            InvoiceLines.Add(il);

            il = new InvoiceLineType();
            il.ID = new IDType() { Value = "2" };
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("50"), currencyID = currency };
            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value = Convert.ToDecimal("50"), currencyID = currency },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla2" }
            };

            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
               lineTaxCategory
            };

            il.Item.Name = new NameType1() { Value = "Artikal 2" };

            InvoiceLines.Add(il);

            // Replaces whatever InvoiceLine held with the two lines in list order; no placeholder
            // or LineCountNumeric is set in this sample.
            testInvoice.InvoiceLine = InvoiceLines.ToArray();


            // Same prefix map as the other samples.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("cac", "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2");
            ns.Add("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
            ns.Add("ext", "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2");

            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(InvoiceType));
                serializer.Serialize(stream, testInvoice, ns);
                // Rewind so Load reads the serialized output from the start.
                stream.Position = 0;

                XmlDocument doc = new XmlDocument();
                // Throws XmlException on malformed serializer output before any signing is tried.
                doc.Load(stream);

                string rawXml = doc.InnerXml;

                string patternToRemove = "\\\"";
                rawXml.Replace(patternToRemove, "");

                var transformerFactory = new com.sun.org.apache.xalan.@internal.xsltc.trax.TransformerFactoryImpl();
                // Same signer arguments as the other samples.
                UBLSigner signer = new UBLSigner(this.clientCertificatePath, this.clientCertificatePassword, "Invoice");

                // Signs the raw serializer bytes taken from the stream.
                var signedInvoice = signer.signUBLDocument(stream.ToArray());

                //Test SIGNED XML
                XmlDocument signedDoc = new XmlDocument();

                // Decodes the signed bytes as UTF-8 and parses them; LoadXml throws XmlException
                // if they are not a well-formed document, so a malformed signer result fails here
                // instead of being returned.
                signedDoc.LoadXml(Encoding.UTF8.GetString(signedInvoice));
                var xmlString = signedDoc.InnerXml;

                // The signed bytes are returned unchanged; the parse above only checks them.
                return signedInvoice;
            }
        }

        /// <summary>
        /// Reverse-charge sample built like the exempt one with the same 32 + 50 = 82 amounts and
        /// zero tax. Differences: the supplier's IDs use the HR-prefixed form and its tax
        /// registration is the shared VAT scheme, the categories use "AE", and the subtotal's
        /// reason text is the reverse-charge wording.
        /// </summary>
        public byte[] getSignedInvoiceReverseCharge()
        {
            InvoiceType testInvoice = new InvoiceType();

            var uuid = System.Guid.NewGuid();

            // New GUID per call.
            testInvoice.ID = new IDType() { Value = uuid.ToString() };
            // Separate DateTime.Now reads for each date field.
            testInvoice.IssueDate = new IssueDateType() { Value = DateTime.Now };
            testInvoice.InvoiceTypeCode = new InvoiceTypeCodeType() { Value = "380" };
            testInvoice.DueDate = new DueDateType() { Value = DateTime.Now };
            testInvoice.DocumentCurrencyCode = new DocumentCurrencyCodeType() { Value = "HRK" };

            var desc = new List<DescriptionCodeType>();
            desc.Add(new DescriptionCodeType() { Value = "3" });
            testInvoice.InvoicePeriod = new PeriodType[] {
                new PeriodType() {
                    DescriptionCode = desc.ToArray(),
                    StartDate = new StartDateType() {
                        Value = DateTime.Now
                    },
                    EndDate = new EndDateType() {
                        Value = DateTime.Now
                    }
                }
            };

            var paymentTermsNotes = new PaymentTermsType
            {
                Note = new NoteType[] {
                    new NoteType()
                    {
                        Value = "Molimo vas račun uplatiti do navedenog datuma."
                    },
                    new NoteType()
                    {
                        Value = "Nakon valute plaćanja zadržavamo pravo zaračunavanja zakonskih zateznih kamata."
                    }
                }
            };

            var note = new NoteType()
            {
                Value = "Napomena na računu"
            };
            testInvoice.Note = new NoteType[] {note, new NoteType()
            {
                Value = "Oznaka operatera: Blagajnik1"
            }, 
            new NoteType()
            {
                Value = "Vrijeme izdavanja: 15:02:23"
            },new NoteType()
        
            {
                Value = "Odgovorna osoba: Marko Markić"
            } };
            // Same profile and customization literals as the other samples.
            testInvoice.ProfileID = new ProfileIDType() { Value = "Profile1" };
            var customizationId = new CustomizationIDType() { Value = "urn:cen.eu:en16931:2017" };
            testInvoice.CustomizationID = customizationId;

            var currency = "HRK";

            var freTaxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "FRE" }
            };

            var taxScheme = new TaxSchemeType()
            {
                ID = new IDType() { Value = "VAT" },
                TaxTypeCode = new TaxTypeCodeType() { Value = "S" }
            };



            //Prodavatelj
            var supplierParty = new SupplierPartyType();
            // HR-prefixed company ID, unlike the exempt sample's unprefixed one.
            var companyId = new CompanyIDType() { Value = "HR12345678903" };

            var party_legal_entity = new PartyLegalEntityType();
            party_legal_entity.CompanyLegalForm = new CompanyLegalFormType() { Value = "Primjer doo upisan je u trgovačkom sudu u" };
            party_legal_entity.CompanyID = companyId;

            var party_legal_entity2 = party_legal_entity;
            // Alias of party_legal_entity, so this RegistrationName lands on the supplier's single
            // legal entity.
            party_legal_entity2.RegistrationName = new RegistrationNameType() { Value = "Primjer d.o.o" };

            supplierParty.Party = new PartyType();

            // Scheme and number joined by a colon, as in the exempt sample.
            supplierParty.Party.PartyIdentification = new PartyIdentificationType[] {
                 new PartyIdentificationType() {
                        ID = new IDType() { Value = "9934:12345678903" }
                },
            };

            supplierParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { party_legal_entity };

            PartyNameType party_name = new PartyNameType();
            party_name.Name = new NameType1() { Value = "naziv" };
            supplierParty.Party.PartyName = new PartyNameType[] { party_name };

            // The supplier is registered under taxScheme ("VAT"), which is what separates this
            // sample from the exempt one. The "FRE" freTaxScheme is not attached anywhere.
            supplierParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] {
                new PartyTaxSchemeType() {
                    CompanyID =  new CompanyIDType() {
                         Value = "HR12345678903",
                    },
                    TaxScheme = taxScheme
                }
            };

            // Endpoint keeps the unprefixed digits with schemeID "9934" even though CompanyID
            // above is prefixed.
            supplierParty.Party.EndpointID = new EndpointIDType() { Value = "12345678903", schemeID = "9934" };

            StreetNameType street_name = new StreetNameType() { Value = "Ulica 22" };
            // Country with only an identification code.
            CountryType country = new CountryType()
            {
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name = new CityNameType() { Value = "Primjerovo" };

            // PostalZone included, as in the exempt sample.
            supplierParty.Party.PostalAddress = new AddressType()
            {
                StreetName = street_name,
                Country = country,
                CityName = city_name,
                PostalZone = new PostalZoneType { Value = "10999" }
            };

            testInvoice.AccountingSupplierParty = supplierParty;

            //Kupac
            CustomerPartyType customerParty = new CustomerPartyType();

            var partyLegalEntity = new PartyLegalEntityType();
            partyLegalEntity.RegistrationName = new RegistrationNameType() { Value = "Fina d.d." };
            // Unprefixed customer ID in the legal entity; the tax registration below uses the
            // prefixed form.
            partyLegalEntity.CompanyID = new CompanyIDType() { Value = "85821130368" };

            customerParty.Party = new PartyType();

            customerParty.Party.PartyIdentification = new PartyIdentificationType[] {
                 new PartyIdentificationType() {
                        ID = new IDType() { Value = "9934:85821130368" }
                },
            };

            customerParty.Party.PartyLegalEntity = new PartyLegalEntityType[] { partyLegalEntity };

            // Trading name written as given, trailing space included.
            customerParty.Party.PartyName = new PartyNameType[] {
                new PartyNameType() {
                    Name = new NameType1{ Value = "Firma " }
                }
            };

            var party_tax_scheme = new PartyTaxSchemeType();
            party_tax_scheme.CompanyID = new CompanyIDType() { Value = "HR85821130368" };
            // The customer shares the same taxScheme instance as the supplier here.
            party_tax_scheme.TaxScheme = taxScheme;

            customerParty.Party.PartyTaxScheme = new PartyTaxSchemeType[] { party_tax_scheme };

            StreetNameType street_name1 = new StreetNameType() { Value = "Ulica 22" };
            CountryType country1 = new CountryType()
            {
                IdentificationCode = new IdentificationCodeType() { Value = "HR" }
            };
            CityNameType city_name1 = new CityNameType() { Value = "Primjerovo" };
            customerParty.Party.PostalAddress = new AddressType()
            {
                Country = country1,
                CityName = city_name1,
                StreetName = street_name1,
                PostalZone = new PostalZoneType { Value = "10999" }
            };

            customerParty.Party.EndpointID = new EndpointIDType() { Value = "85821130368", schemeID = "9934" };


            testInvoice.AccountingCustomerParty = customerParty;

            PaymentMeansType paymentMeans = new PaymentMeansType();

            // This note stays, since nothing reassigns InstructionNote in this sample.
            paymentMeans.InstructionNote = new InstructionNoteType[] {
                new InstructionNoteType() {
                    Value = "VIRMAN" }};

            // Same "42" code as the exempt sample.
            paymentMeans.PaymentMeansCode = new PaymentMeansCodeType() { Value = "42" };

            paymentMeans.PayeeFinancialAccount = new FinancialAccountType()
            {
                ID = new IDType() { Value = "IBAN: HR1210010051863000160" },
                Name = new NameType1() { Value = "Žiro račun" },
                FinancialInstitutionBranch = new BranchType()
                {
                    ID = new IDType() { Value = "SWIFT/BUIC:" },
                }
            };

            paymentMeans.PaymentID = new PaymentIDType[]
             {
                new PaymentIDType() {
                    Value ="HR00 001-1918"
            }
             };

            testInvoice.PaymentMeans = new PaymentMeansType[] {
                paymentMeans
            };

            // Empty PaymentTerms attached as the only array element.
            PaymentTermsType paymentterms = new PaymentTermsType();
            testInvoice.PaymentTerms = new PaymentTermsType[]
            {
                paymentterms
            };

     

            // Same figures as the exempt sample: 32 + 50 = 82 net, no tax, 82 inclusive and
            // payable.
            MonetaryTotalType monetaryTotal = new MonetaryTotalType();
            monetaryTotal.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            monetaryTotal.AllowanceTotalAmount = new AllowanceTotalAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.TaxExclusiveAmount = new TaxExclusiveAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            monetaryTotal.TaxInclusiveAmount = new TaxInclusiveAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            monetaryTotal.PrepaidAmount = new PrepaidAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            monetaryTotal.PayableAmount = new PayableAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            testInvoice.LegalMonetaryTotal = monetaryTotal;

            // Reason text placed only on the subtotal category.
            var taxExemptionReason = new TaxExemptionReasonType[]
            {
                new TaxExemptionReasonType() {
                    Value = "Prijenos porezne obveze temeljem članka "
                }
            };

            TaxTotalType taxTotal = new TaxTotalType();

            TaxSubtotalType taxSubtotal = new TaxSubtotalType();
            // Taxable 82 at 0 percent gives tax 0.
            taxSubtotal.TaxableAmount = new TaxableAmountType() { Value = Convert.ToDecimal("82"), currencyID = currency };
            taxSubtotal.TaxAmount = new TaxAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            // subtotalTaxCategory carries the reverse-charge exemption text and is used only in the
            // subtotal. lineTaxCategory is shared by both lines, so changing it changes both.
            TaxCategoryType subtotalTaxCategory = new TaxCategoryType()
            {
                ID = new IDType() { Value = "AE" },
                Percent = new PercentType1() { Value = Convert.ToDecimal("0") },
                TaxScheme = new TaxSchemeType
                {
                    ID = new IDType { Value = "VAT" },
                },
                TaxExemptionReason = taxExemptionReason
            };


            // Own VAT scheme without TaxTypeCode; the lines use this category, the subtotal uses
            // the one above.
            TaxCategoryType lineTaxCategory = new TaxCategoryType()
            {
                ID = new IDType() { Value = "AE" },
                Percent = new PercentType1() { Value = Convert.ToDecimal("0") },
                TaxScheme = new TaxSchemeType
                {
                    ID = new IDType { Value = "VAT" },
                },
            };

            // The subtotal gets the category carrying the reason text.
            taxSubtotal.TaxCategory = subtotalTaxCategory;

            taxTotal.TaxSubtotal = new TaxSubtotalType[] { taxSubtotal };

            // Total tax 0, matching the subtotal.
            taxTotal.TaxAmount = new TaxAmountType() { Value = Convert.ToDecimal("0"), currencyID = currency };
            testInvoice.TaxTotal = new TaxTotalType[] { taxTotal };

            string unitCode = "C62";
            List<InvoiceLineType> InvoiceLines = new List<InvoiceLineType>();
            InvoiceLineType il = new InvoiceLineType();
            il.ID = new IDType() { Value = "1" };
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency };
            // 40 × 20 / 100 = 8; 40 − 8 = 32.
            il.AllowanceCharge = new AllowanceChargeType[] {
                new AllowanceChargeType() {
                    AllowanceChargeReason = new AllowanceChargeReasonType[] {
                        new AllowanceChargeReasonType() {
                            Value = "Popust na stavku"
                        }
                    },
                    ChargeIndicator = new ChargeIndicatorType() { Value = false },
                    BaseAmount = new BaseAmountType() { Value =Convert.ToDecimal("40"),  currencyID = currency },
                    MultiplierFactorNumeric = new MultiplierFactorNumericType() { Value = Convert.ToDecimal("20") },
                    Amount = new AmountType2() { Value = Convert.ToDecimal("8"), currencyID = currency }
                }
            };

            // Plain price of 32, no price-level allowance.
            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value = Convert.ToDecimal("32"), currencyID = currency },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla1" }
            };

            // Shared lineTaxCategory instance.
            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
                lineTaxCategory
            };

            il.Item.Name = new NameType1() { Value = "Artikal 1" };

            InvoiceLines.Add(il);

            il = new InvoiceLineType();
            il.ID = new IDType() { Value = "2" };
            il.InvoicedQuantity = new InvoicedQuantityType() { Value = Convert.ToDecimal("1"), unitCode = unitCode };
            il.LineExtensionAmount = new LineExtensionAmountType() { Value = Convert.ToDecimal("50"), currencyID = currency };
            il.Price = new PriceType()
            {
                PriceAmount = new PriceAmountType() { Value = Convert.ToDecimal("50"), currencyID = currency },
                BaseQuantity = new BaseQuantityType() { unitCode = unitCode, Value = Convert.ToDecimal("1") }
            };

            il.Item = new ItemType();
            il.Item.SellersItemIdentification = new ItemIdentificationType()
            {
                ID = new IDType() { Value = "Šifra artikla2" }
            };

            il.Item.ClassifiedTaxCategory = new TaxCategoryType[]
            {
                lineTaxCategory
            };

            il.Item.Name = new NameType1() { Value = "Artikal 2" };

            InvoiceLines.Add(il);

            // Writes both lines in list order; no LineCountNumeric is set here.
            testInvoice.InvoiceLine = InvoiceLines.ToArray();


            // Same prefix map as the other samples.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("cac", "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2");
            ns.Add("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
            ns.Add("ext", "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2");

            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(InvoiceType));
                serializer.Serialize(stream, testInvoice, ns);
                // Rewind before Load, otherwise Load reads nothing and throws.
                stream.Position = 0;

                XmlDocument doc = new XmlDocument();
                // Throws on malformed serializer output before signing.
                doc.Load(stream);

                string rawXml = doc.InnerXml;

                string patternToRemove = "\\\"";
                rawXml.Replace(patternToRemove, "");

                var transformerFactory = new com.sun.org.apache.xalan.@internal.xsltc.trax.TransformerFactoryImpl();
                // Same signer arguments as the other samples.
                UBLSigner signer = new UBLSigner(this.clientCertificatePath, this.clientCertificatePassword, "Invoice");

                // Signs the bytes straight from the serializer stream.
                var signedInvoice = signer.signUBLDocument(stream.ToArray());

                //Test SIGNED XML
                XmlDocument signedDoc = new XmlDocument();

                // Reparses the signed bytes as UTF-8; an XmlException here means the signer
                // returned something that is not well-formed XML.
                signedDoc.LoadXml(Encoding.UTF8.GetString(signedInvoice));
                var xmlString = signedDoc.InnerXml;

                // Returns the signed bytes unchanged.
                return signedInvoice;
            }
        }
        
        /// <summary>
        /// Writes the whole document through an XmlTextWriter set to indented formatting into an
        /// in-memory StringWriter and returns the collected text; the document itself is not
        /// changed. A null doc throws when Save is called.
        /// </summary>
        public static string ToIndentedString(XmlDocument doc)
        {
            // The StringWriter gathers all output in its StringBuilder, so nothing is written to
            // disk.
            StringWriter sw = new StringWriter(new StringBuilder());
            XmlTextWriter xw = new XmlTextWriter(sw) { Formatting = Formatting.Indented };
            // Save writes every node of the document, in order, through the indenting writer.
            doc.Save(xw);
            // Returns the text gathered in the StringWriter's buffer.
            return sw.ToString();
        }
    }
}
