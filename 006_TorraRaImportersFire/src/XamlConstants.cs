/// <summary>
/// The XAML namespace URI, built from the product family constant.
/// </summary>
internal static class XamlConstants
{
  internal const string Xmlns = $"http://schemas.{AssemblyConstants.ProductFamily}.Importers.example/winfx/xaml";
}
