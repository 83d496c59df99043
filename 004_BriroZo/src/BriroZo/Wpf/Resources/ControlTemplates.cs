using System.Windows;

namespace BriroZo.Wpf.Resources;

public static class ControlTemplates
{
    /// <summary>
    /// The validation error template is stored under this key. The extension below resolves it
    /// dynamically.
    /// </summary>
    public static ComponentResourceKey ValidationErrorTemplateKey = GenerateKey(() => ValidationErrorTemplateKey);
}

/// <summary>
/// Convenience class for setting the validation error template
/// </summary>
public class ValidationErrorTemplateExtension() : DynamicResourceExtension(ControlTemplates.ValidationErrorTemplateKey);
