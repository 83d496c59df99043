/*
 * Declares the key for the validation error template and an extension that resolves it
 * dynamically, for example as Validation.ErrorTemplate.
 */
using System.Windows;


#nullable disable

namespace BriroZo.Wpf.Resources
{
    public static class ControlTemplates
    {
        public static ComponentResourceKey ValidationErrorTemplateKey = ResourceKeyGenerator.GenerateKey(() => ValidationErrorTemplateKey);
    }

    public class ValidationErrorTemplateExtension : DynamicResourceExtension
    {
        public ValidationErrorTemplateExtension()
            : base(ControlTemplates.ValidationErrorTemplateKey)
        { }
    }
}
