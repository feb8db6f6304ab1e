// Settles the Orientation name clash between System.Windows.Forms and the chart library for the whole project.
global using Orientation = dotnetCHARTING.WinForms.Orientation;

// Namespaces imported by chart and view files that declare nothing used there.
namespace WELVAVEX.Configuration.UiControlTextProperties { }
namespace CYNOVIO.ExtendedComponents.Localization { }
