using System.Windows;

// The default styles of TorraRa.Wpf's controls live in Themes/Generic.xaml of this assembly; there
// are no per-theme dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
