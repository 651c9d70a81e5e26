// Stand-in for the COM type library GSTK5Lib: the library GUID that the embedded interop
// delegates of BRARETEC.WelleNo (src/GSTK5Lib, [TypeIdentifier]) name as their scope.
using System.Runtime.InteropServices;

[assembly: Guid("a5c1ddcf-7f92-4bc4-87d3-8d648a7813c9")]
[assembly: ImportedFromTypeLib("GSTK5Lib")]
