/// <summary>
/// <see cref="XamlConstants"/> holds the XAML namespaces of the library.
/// </summary>
internal static class XamlConstants
{
    /// <summary>
    /// Root namespace; the nested ones extend it by one path segment, so change all three together.
    /// </summary>
    public const string Xmlns = "http://schemas.BriroZo.example/winfx/xaml";

    public static class Annotations
    {
        public const string Xmlns = "http://schemas.BriroZo.example/winfx/xaml/annotations";
    }

    public static class Vectormasks
    {
        public const string Xmlns = "http://schemas.BriroZo.example/winfx/xaml/vectormasks";
    }
}
