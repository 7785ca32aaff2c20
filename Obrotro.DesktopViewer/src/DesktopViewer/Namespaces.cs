// Namespaces that files here name in a `using` and take nothing from: the ICA client's type
// library and parts of the viewer that are not in this tree.
namespace WFICALib { }
namespace Obrotro.DesktopViewer.Groups { }
namespace Obrotro.DesktopViewer.Functions { }
