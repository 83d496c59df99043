/*
 * A WPF toolbar control that holds three groups of elements: near items, far items and a single
 * stretched item, which the template places in two StackPanel parts and a ContentPresenter part.
 * Until a template is applied, the items live in collections and a field owned by the control
 * itself. Once the parts exist, the public properties read from them, and they fall back to those
 * holders otherwise. OnApplyTemplate moves whatever was gathered into the new parts, so items set
 * before templating survive, and it raises PropertyChanged when a collection's identity changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace BriroZo.Wpf.Controls {
	/// <summary>
	/// XAML child elements of the toolbar go into NearItems.
	/// </summary>
	[ContentProperty(nameof(NearItems))]
	public class FixedToolBar : Control, INotifyPropertyChanged {

		private StackPanel PART_NearItemsPanel;
		private StackPanel PART_FarItemsPanel;
		private ContentPresenter PART_StretchedItemPresenter;

		private UIElementCollection _unattachedNearItems;
		private UIElementCollection _unattachedFarItems;
		private UIElement _unattachedStretchedItem;

		public static readonly DependencyProperty CommandTargetProperty;
		public static readonly DependencyProperty OrientationProperty;
		
		static FixedToolBar() {

			// The toolbar shares ButtonBase's CommandTarget property identity rather than
			// registering a property of its own.
			CommandTargetProperty = ButtonBase.CommandTargetProperty.AddOwner(
				typeof(FixedToolBar)
			);

			OrientationProperty = DependencyProperty.Register(
				nameof(Orientation),
				typeof(FixedToolBarOrientation),
				typeof(FixedToolBar),
				new FrameworkPropertyMetadata(FixedToolBarOrientation.Auto)
			);

			// Points the default style key at this type so the theme style for FixedToolBar, with
			// its template parts, is picked up.
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(FixedToolBar),
				new FrameworkPropertyMetadata(typeof(FixedToolBar))
			);

		}

		public FixedToolBar() :
		base() {

			// The toolbar is both visual and logical parent of these collections, so elements
			// added before a template exists are already parented and must be removed before they
			// can join a template panel.
			_unattachedNearItems = new UIElementCollection(this, this);
			_unattachedFarItems = new UIElementCollection(this, this);

		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Returns false and leaves the field untouched when Comparer&lt;T&gt;.Default reports the
		/// values equal; otherwise it stores the proposed value and raises PropertyChanged under
		/// the caller's member name.
		/// </summary>
		protected bool NotifyPropertyChangedIfNeeded<T>(ref T currentValue, T proposedValue, [CallerMemberName] string propertyName = null) {

			if (propertyName == null)
				throw new ArgumentNullException(nameof(propertyName));

			if (Comparer<T>.Default.Compare(currentValue, proposedValue) == 0)
				return false;

			currentValue = proposedValue;
			NotifyPropertyChanged(propertyName);

			return true;

		}

		public IInputElement CommandTarget {
			get => (IInputElement)GetValue(CommandTargetProperty);
			set => SetValue(CommandTargetProperty, value);
		}

		public FixedToolBarOrientation Orientation {
			get => (FixedToolBarOrientation)GetValue(OrientationProperty);
			set => SetValue(OrientationProperty, value);
		}

		/// <summary>
		/// The collection object returned changes once the template supplies its panel, so callers
		/// should not hold on to it across template changes.
		/// </summary>
		public UIElementCollection NearItems =>
			PART_NearItemsPanel?.Children ?? _unattachedNearItems;

		public UIElementCollection FarItems =>
			PART_FarItemsPanel?.Children ?? _unattachedFarItems;

		public UIElement StretchedItem {

			get {

				if (PART_StretchedItemPresenter == null)
					return _unattachedStretchedItem;

				return (UIElement)PART_StretchedItemPresenter.Content;

			}

			set {

				// The comparison reads the current holder, either the presenter's content or the
				// field, so setting the same element again raises no notification.
				if (StretchedItem == value)
					return;

				if (PART_StretchedItemPresenter != null) {
					PART_StretchedItemPresenter.Content = value;
				}
				else {
					_unattachedStretchedItem = value;
				}

				NotifyPropertyChanged();

			}

		}

		public override void OnApplyTemplate() {

			// Captured before the parts are replaced, while the getters still point at the
			// previous panels or at the unattached holders.
			var oldNearItems = NearItems;
			var oldFarItems = FarItems;
			var oldStretchedItem = StretchedItem;

			base.OnApplyTemplate();

			PART_NearItemsPanel = this.GetRequiredTemplatePart<StackPanel>(nameof(PART_NearItemsPanel));
			PART_FarItemsPanel = this.GetRequiredTemplatePart<StackPanel>(nameof(PART_FarItemsPanel));
			PART_StretchedItemPresenter = this.GetRequiredTemplatePart<ContentPresenter>(nameof(PART_StretchedItemPresenter));

			// A reference comparison, which differs when a new panel was found or when the
			// previous template's panel is gone.
			if (oldNearItems != NearItems) {

				var nearItems = oldNearItems.OfType<UIElement>().ToList();

				if (PART_NearItemsPanel != null) {
					// Items are copied to a list and cleared first because a UIElement can have
					// only one parent, and the new panel cannot take them while the old collection
					// still holds them.
					oldNearItems.Clear();
					PART_NearItemsPanel.Children.AddMany(nearItems);
				}
				else {
					// With no panel in the template, the old collection becomes the unattached
					// holder, so its items stay reachable through NearItems.
					_unattachedNearItems = oldNearItems;
				}

				NotifyPropertyChanged(nameof(NearItems));

			}

			if (oldFarItems != FarItems) {

				var farItems = oldFarItems.OfType<UIElement>().ToList();

				if (PART_FarItemsPanel != null) {
					oldFarItems.Clear();
					PART_FarItemsPanel.Children.AddMany(farItems);
				}
				else {
					_unattachedFarItems = oldFarItems;
				}

				NotifyPropertyChanged(nameof(FarItems));

			}

			// Runs after the parts are assigned, so the setter writes the saved element into the
			// new presenter or back into the field.
			StretchedItem = oldStretchedItem;

		}

	}

}
