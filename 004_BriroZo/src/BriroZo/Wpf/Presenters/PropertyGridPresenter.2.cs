/*
 * Flattens an object for a property grid: each property of the presented object becomes a
 * category, and the properties of that property's value become the entries under it. The
 * TypeConverter attribute sends property requests for a presenter to Converter. Its GetProperties
 * wraps each child descriptor in a PresentedPropertyDescriptor tagged with category, order and
 * display-name attributes, and the wrapper forwards reads, writes and resets to the child
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriroZo.Core.Extensions;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace BriroZo.Wpf.Presenters;

/// <summary>
/// Directly presents another object as if it were the selected object for a <see cref="PropertyGrid"/>
/// </summary>
[TypeConverter(typeof(Converter))]
public class PropertyGridPresenter(object presentedObject)
{
    public object PresentedObject { get; } = presentedObject;

    public class Converter : TypeConverter
    {
        /// <summary>
        /// Returning true tells TypeDescriptor-based callers that GetProperties below supplies the
        /// property list.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            => true;

        public override PropertyDescriptorCollection
            GetProperties(ITypeDescriptorContext context, object value, Attribute[] filterAttributes)
        {
            // Any other value, including null, is rejected with NotSupportedException.
            if (value is not PropertyGridPresenter presenter)
                throw new NotSupportedException($"Must be used on type {typeof(PropertyGridPresenter).FullName}");

            var presentedObject = presenter.PresentedObject;

            // filterAttributes is passed through, so the caller's filtering applies to the parent
            // properties.
            var parentPropertyDescriptors = TypeDescriptor.GetProperties(presentedObject, filterAttributes)
                .OfType<PropertyDescriptor>();

            var childPropertyDescriptors = new List<PropertyDescriptor>();
            // The parent's position from Enumerated becomes its category order, so categories keep
            // the order of the presented object's properties.
            foreach (var (parentPropertyIndex, parentPropertyDescriptor) in parentPropertyDescriptors.Enumerated())
            {
                var parentPropertyValue = parentPropertyDescriptor.GetValue(presentedObject);
                // The category name is the parent's DisplayNameAttribute text when there is one,
                // otherwise SeparateCamelCase of its property name, and every child of this parent
                // shares it.
                string parentCategory =
                    parentPropertyDescriptor.Attributes
                        .TryGetAttribute(out DisplayNameAttribute categoryNameAttribute)
                        ? categoryNameAttribute.DisplayName
                        : parentPropertyDescriptor.Name.SeparateCamelCase();

                // this provides the order in the PropertyGrid of categories
                TypeDescriptor.AddAttributes(presenter,
                    new CategoryOrderAttribute(parentCategory, parentPropertyIndex));

                // Child properties come from the parent's current value, so the grid shows what
                // that value exposes at the time of this call.
                var childProperties = parentPropertyDescriptor.GetChildProperties(parentPropertyValue)
                    .OfType<PropertyDescriptor>();

                foreach (var (childPropertyIndex, childProperty) in childProperties.Enumerated())
                {
                    // Copies the child's attributes into a new list so category, order and display
                    // name can be added without changing the child descriptor.
                    var childPropertyAttributes =
                        new List<Attribute>(childProperty.Attributes.OfType<Attribute>());
                    childPropertyAttributes.AddMany(new CategoryAttribute(parentCategory),
                        new PropertyOrderAttribute(childPropertyIndex));

                    // An existing DisplayNameAttribute on the child is kept, and only unnamed
                    // children get one from SeparateCamelCase.
                    if (!childProperty.Attributes.HasAttribute<DisplayNameAttribute>())
                        childPropertyAttributes.Add(new DisplayNameAttribute(childProperty.Name.SeparateCamelCase()));

                    var presentedPropertyDescriptor = new PresentedPropertyDescriptor(parentPropertyDescriptor,
                        childProperty,
                        childPropertyAttributes.ToArray());

                    childPropertyDescriptors.Add(presentedPropertyDescriptor);
                }
            }

            return new PropertyDescriptorCollection(childPropertyDescriptors.ToArray());
        }
    }

    private class PresentedPropertyDescriptor(
        PropertyDescriptor parentProperty,
        PropertyDescriptor childProperty,
        params Attribute[] attributes)
        : PropertyDescriptor(childProperty, attributes)
    {
        private readonly PropertyDescriptor ParentProperty = parentProperty;
        private readonly PropertyDescriptor ChildProperty = childProperty;

        public override Type ComponentType => ChildProperty.ComponentType;
        /// <summary>
        /// Joining parent and child names keeps names distinct when two parents expose a child of
        /// the same name, for example PresentedObject.Size.Width and PresentedObject.Margin.Width.
        /// </summary>
        public override string Name => $"{nameof(PresentedObject)}.{ParentProperty.Name}.{ChildProperty.Name}";
        public override bool IsReadOnly => ChildProperty.IsReadOnly;
        public override Type PropertyType => ChildProperty.PropertyType;

        public override bool CanResetValue(object component) => ChildProperty.CanResetValue(component);
        /// <summary>
        /// Value access goes straight to the child descriptor with whatever component the caller
        /// passes.
        /// </summary>
        public override object GetValue(object component) => ChildProperty.GetValue(component);
        public override void ResetValue(object component) => ChildProperty.ResetValue(component);
        
        public override void SetValue(object component, object value) => ChildProperty.SetValue(component, value);
        public override bool ShouldSerializeValue(object component) => ChildProperty.ShouldSerializeValue(component);
    }
}
