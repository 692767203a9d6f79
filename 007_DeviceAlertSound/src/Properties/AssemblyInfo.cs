using System.Runtime.CompilerServices;

// The test project runs DataControl, which the control keeps internal.
[assembly: InternalsVisibleTo("Tests")]
