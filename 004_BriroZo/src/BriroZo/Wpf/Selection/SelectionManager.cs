/*
 * Lets any part of a WPF element tree share one SelectionManager through an inherited attached
 * property. Elements with no value of their own inherit one from an ancestor, or fall back to the
 * static default instance. SelectedObject is a dependency property, and its change callback raises
 * the SelectedObjectChanged event on the owning manager. The extension class wraps the attached
 * property's getter and setter as methods called on the element.
 */
using System;
using System.Windows;

namespace BriroZo.Wpf.Selection;

    public class SelectionManager
        : DependencyObject
    {
        /// <summary>
        /// This one instance is the property's default value, so every element with no manager set
        /// explicitly, and no ancestor that sets one, shares it.
        /// </summary>
        public static SelectionManager DefaultSelectionManager = new();
        /// <summary>
        /// Because of Inherits, setting a manager on a container passes it down to all descendants
        /// that do not set their own.
        /// </summary>
        public static readonly DependencyProperty SelectionManagerProperty =
            DependencyProperty.RegisterAttached("SelectionManager", typeof(SelectionManager),
                                                typeof(SelectionManager),
                                                new FrameworkPropertyMetadata(DefaultSelectionManager,
                                                                              FrameworkPropertyMetadataOptions.Inherits
                                                                             )
                                               );

        public static SelectionManager GetSelectionManager(DependencyObject target) =>
            (SelectionManager)target.GetValue(SelectionManagerProperty);

        public static void SetSelectionManager(DependencyObject target, SelectionManager value) =>
            target.SetValue(SelectionManagerProperty, value);

        /// <summary>
        /// WPF runs the change callback only when the effective value actually changes, so
        /// assigning the same object again raises no event.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register("SelectedObject", typeof(Object), typeof(SelectionManager),
                                        new PropertyMetadata(null, SelectedObject_PropertyChanged));

        public Object SelectedObject
        {
            get => GetValue(SelectedObjectProperty);
            set => SetValue(SelectedObjectProperty, value);
        }

        /// <summary>
        /// The sender is always a SelectionManager, because this property is registered on that
        /// type.
        /// </summary>
        private static void SelectedObject_PropertyChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            ((SelectionManager)sender).OnSelectedObjectChanged(e);
        }


        public delegate void SelectedObjectChangedEventHandler(Object sender, DependencyPropertyChangedEventArgs e);

        public event SelectedObjectChangedEventHandler SelectedObjectChanged;

        /// <summary>
        /// The event args carry both the old and new SelectedObject values.
        /// </summary>
        private void OnSelectedObjectChanged(DependencyPropertyChangedEventArgs e)
        {
            SelectedObjectChanged?.Invoke(this, e);
        }
    }

    public static class SelectionManagerExtension
    {
        /// <summary>
        /// Inside this class, the simple name SelectionManager resolves to this method, so the type
        /// is written with its namespace prefix.
        /// </summary>
        public static SelectionManager SelectionManager(this DependencyObject target)
        {
            return Selection.SelectionManager.GetSelectionManager(target);
        }

        public static void SetSelectionManager
            (this DependencyObject target, BriroZo.Wpf.Selection.SelectionManager selectionManager)
        {
            Selection.SelectionManager.SetSelectionManager(target, selectionManager);
        }
    }
