using System.Runtime.CompilerServices;

// the tests check the legacy file check itself (LegacyLicense is internal)
[assembly: InternalsVisibleTo("norririo.torrazo.Tests")]
