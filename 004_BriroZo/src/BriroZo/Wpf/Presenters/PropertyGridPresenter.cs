/*
 * Flattens an object into two levels for a property grid. Each top-level property of the presented
 * object becomes a category, and the properties of that property's current value become the
 * entries inside it. Grids that ask the type's TypeConverter for properties get them from
 * Converter.GetProperties. That method walks the presented object, records each category's
 * position on the presenter, and wraps every child property in a PresentedPropertyDescriptor. The
 * wrapper forwards reads and writes to the child descriptor and is named after both parent and
 * child.
 */
using BriroZo.Wpf.Reflection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace BriroZo.Wpf.Presenters;

[TypeConverter(typeof(Converter))]
public class PropertyGridPresenter(object presentedObject)
{
    public object PresentedObject { get; } = presentedObject;

    public class Converter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) => true;

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[]? filterAttributes)
        {
            // The converter is attached only to PropertyGridPresenter, so any other value is
            // rejected instead of being described with the wrong shape.
            if (value is not PropertyGridPresenter presenter)
                throw new NotSupportedException($"Must be used on type {typeof(PropertyGridPresenter).FullName}");

            var presentedObject = presenter.PresentedObject;

            // The caller's filter attributes apply only to the top-level properties. Child
            // properties are fetched without a filter.
            var parentProperties = TypeDescriptor.GetProperties(presentedObject, filterAttributes).OfType<PropertyDescriptor>();
            var combinedProperties = new List<PropertyDescriptor>();

            // The parent's position in this sequence becomes its category order, so categories
            // appear in the order the presented object reports its properties.
            foreach (var (parentIndex, parentProperty) in parentProperties.Enumerated())
            {
                var parentValue = parentProperty.GetValue(presentedObject);
                // A DisplayNameAttribute wins as the category title. Otherwise the property name
                // is passed through SeparateCamelCase.
                var categoryName = parentProperty.Attributes.TryGetAttribute(out DisplayNameAttribute displayNameAttribute)
                    ? displayNameAttribute.DisplayName
                    : parentProperty.Name.SeparateCamelCase();

                // The category order is attached to the presenter instance rather than to its
                // type, so each presenter can carry its own order.
                TypeDescriptor.AddAttributes(presenter, new Attribute[] { new CategoryOrderAttribute(categoryName, parentIndex) });

                // The children are described against the parent's current value, which is read
                // just above, so the entries reflect the object as it is at the moment of this
                // call.
                var childProperties = parentProperty.GetChildProperties(parentValue).OfType<PropertyDescriptor>().Enumerated();

                foreach (var (childIndex, childProperty) in childProperties)
                {
                    // Copies the child's attributes into a new list, so that adding category and
                    // order attributes leaves the child descriptor's own collection unchanged.
                    var attributes = new List<Attribute>(childProperty.Attributes.OfType<Attribute>());
                    // The child's index gives its order within its category, counting from zero
                    // again for each parent.
                    attributes.AddMany(new CategoryAttribute(categoryName), new PropertyOrderAttribute(childIndex));

                    // An existing display name is kept. Only undecorated children get a readable
                    // name made from their property name.
                    if (!childProperty.Attributes.HasAttribute<DisplayNameAttribute>())
                        attributes.Add(new DisplayNameAttribute(childProperty.Name.SeparateCamelCase()));

                    var presentedProperty = new PresentedPropertyDescriptor(parentProperty, childProperty, attributes.ToArray());

                    combinedProperties.Add(presentedProperty);
                }
            }

            var properties = new PropertyDescriptorCollection(combinedProperties.ToArray());

            return properties;
        }
    }

    /// <summary>
    /// Takes the child's metadata through the base constructor, but replaces its attributes with
    /// the array built in GetProperties. Every value operation is forwarded to the child
    /// descriptor.
    /// </summary>
    private class PresentedPropertyDescriptor : PropertyDescriptor
    {
        readonly PropertyDescriptor ParentProperty;
        readonly PropertyDescriptor ChildProperty;

        public PresentedPropertyDescriptor(PropertyDescriptor parentProperty, PropertyDescriptor childProperty, params Attribute[] attributes) : base(childProperty, attributes)
        {
            ParentProperty = parentProperty;
            ChildProperty = childProperty;
        }

        public override Type ComponentType => ChildProperty.ComponentType;

        /// <summary>
        /// With parent "Options" and child "Width", the name is "PresentedObject.Options.Width".
        /// Children with the same name under different parents therefore stay distinct.
        /// </summary>
        public override string Name => $"{nameof(PresentedObject)}.{ParentProperty.Name}.{ChildProperty.Name}";

        public override bool IsReadOnly => ChildProperty.IsReadOnly;

        public override Type PropertyType => ChildProperty.PropertyType;

        public override bool CanResetValue(object component) => ChildProperty.CanResetValue(component);

        /// <summary>
        /// The component is handed to the child descriptor unchanged, so it must be an instance of
        /// the child's ComponentType, not the presenter.
        /// </summary>
        public override object? GetValue(object? component) => ChildProperty.GetValue(component);

        public override void ResetValue(object component) => ChildProperty.ResetValue(component);

        public override void SetValue(object? component, object? value) => ChildProperty.SetValue(component, value);

        public override bool ShouldSerializeValue(object component) => ChildProperty.ShouldSerializeValue(component);
    }
}
