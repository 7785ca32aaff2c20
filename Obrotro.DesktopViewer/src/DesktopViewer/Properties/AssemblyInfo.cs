using System.Runtime.CompilerServices;

// The viewer that shows these screens was built into this assembly; the example that plays its
// part, and the tests, reach what it reached.
[assembly: InternalsVisibleTo("Obrotro.DesktopViewer.Example")]
[assembly: InternalsVisibleTo("Obrotro.Tests")]
