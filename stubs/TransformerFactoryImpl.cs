// Stand-in for the Java runtime's XSLT transformer factory, which CreateInvoiceXML creates before
// signing. The replacement signer in stubs/ needs no Java runtime, so creating it does nothing.
namespace com.sun.org.apache.xalan.@internal.xsltc.trax
{
    public class TransformerFactoryImpl
    {
    }
}
