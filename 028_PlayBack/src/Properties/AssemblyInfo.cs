using System.Runtime.CompilerServices;

// The NVR query client (CGIFunction) is internal; the test project checks it directly.
[assembly: InternalsVisibleTo("Tests")]
