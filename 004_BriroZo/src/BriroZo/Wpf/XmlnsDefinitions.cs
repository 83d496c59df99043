using System.Windows.Markup;

// Lets XAML map BriroZo.Wpf by URI (xmlns:u="http://brirozo.com/schemas/wpf").
[assembly: XmlnsPrefix("http://brirozo.com/schemas/wpf", "u")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.Controls")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.Converters")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.Bindings")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.Resources")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.Commands")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.AttachedBehaviors")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.MarkupExtensions")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.Dialogs")]
[assembly: XmlnsDefinition("http://brirozo.com/schemas/wpf", "BriroZo.Wpf.Windows")]
