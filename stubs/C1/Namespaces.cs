// Stand-in for ComponentOne (not served): two namespaces the code imports without using a type from them
// (using C1.WPF.C1Report; using C1.C1PdfDocument). One internal marker each lets the using lines resolve.
namespace C1.WPF.C1Report
{
    internal static class NamespaceMarker { }
}

namespace C1.C1PdfDocument
{
    internal static class NamespaceMarker { }
}
