using System.Resources;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Markup;

[assembly: CLSCompliant(true)]
[assembly: ComVisible(false)]
[assembly: NeutralResourcesLanguage(AssemblyConstants.NeutralResourcesLanguage)]

// Dependencies
[assembly: XmlnsDefinition("http://schemas.TorraRa.Plugins.SyriRia.com/winfx/xaml", "TorraRa.Plugins.SyriRia.Calculators")]
