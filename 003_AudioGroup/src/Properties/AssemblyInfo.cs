using System.Runtime.CompilerServices;

// The test project loads the status images, which Properties.Resources keeps internal.
[assembly: InternalsVisibleTo("Tests")]
