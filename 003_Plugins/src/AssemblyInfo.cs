using System.Windows.Markup;

// The calculators' XAML (TorraRa.Plugins.Fire, SystemHeightCalculator.xaml) names TextGenerator through this URI.
[assembly: XmlnsDefinition("http://brirozo.com/torrara/Plugins/Core", "TorraRa.Plugins")]
