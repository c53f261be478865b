using System.Runtime.CompilerServices;

// The main program (DALMEVIA.exe) uses internal classes of this library (account requests,
// WdAccountInfo, ResourcesCoreUtils).
[assembly: InternalsVisibleTo("DALMEVIA")]
