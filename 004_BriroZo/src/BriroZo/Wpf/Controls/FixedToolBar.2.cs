/*
 * Hosts toolbar content in three slots: near items, far items and one stretched item. Where that
 * content is stored changes once a template is applied. Before OnApplyTemplate the slots live in
 * fields owned by the control. NearItems, FarItems and StretchedItem each read whichever store is
 * current, the template part or the field. OnApplyTemplate takes a snapshot of the contents, looks
 * up the named template parts and moves the items into them, raising PropertyChanged for each slot
 * whose store changed.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

using BriroZo.Wpf.Models.ToolBar;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// XAML child elements written directly inside the toolbar are added to NearItems.
/// </summary>
[ContentProperty(nameof(NearItems))]
public class FixedToolBar : Control, INotifyPropertyChanged
{
	#region Member Variables & Constructor

	/// <summary>
	/// Template parts stay null until OnApplyTemplate assigns them, and while they are null the
	/// public properties fall back to the unattached fields.
	/// </summary>
	private StackPanel? PART_NearItemsPanel;
	private StackPanel? PART_FarItemsPanel;
	private ContentPresenter? PART_StretchedItemPresenter;

	/// <summary>
	/// These stores are used before a template exists. The constructor creates both collections, so
	/// NearItems and FarItems are not null even before the template is applied.
	/// </summary>
	private UIElementCollection? _unattachedNearItems;
	private UIElementCollection? _unattachedFarItems;
	private UIElement? _unattachedStretchedItem;

	public static readonly DependencyProperty CommandTargetProperty;
	public static readonly DependencyProperty OrientationProperty;

	static FixedToolBar( )
	{
		// AddOwner reuses ButtonBase's CommandTarget property identity instead of registering a
		// separate property.
		CommandTargetProperty = ButtonBase.CommandTargetProperty.AddOwner( typeof( FixedToolBar ) );
		OrientationProperty = DependencyProperty.Register(
			nameof( Orientation ),
			typeof( FixedToolBarOrientation ),
			typeof( FixedToolBar ),
			new FrameworkPropertyMetadata( FixedToolBarOrientation.Auto )
		);

		// Makes WPF look up the default style keyed by FixedToolBar rather than the one for
		// Control.
		DefaultStyleKeyProperty.OverrideMetadata( typeof( FixedToolBar ), new FrameworkPropertyMetadata( typeof( FixedToolBar ) ) );
	}

	public FixedToolBar( )
	{
		// The toolbar is both the visual parent and the logical parent of items added before a
		// template is applied.
		_unattachedNearItems = new UIElementCollection( this, this );
		_unattachedFarItems = new UIElementCollection( this, this );
	}

	#endregion

	#region INotifyPropertyChanged

	public event PropertyChangedEventHandler? PropertyChanged;

	protected void NotifyPropertyChanged( [CallerMemberName] string? propertyName = null )
	{
		PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
	}

	/// <summary>
	/// Assigns the value and raises PropertyChanged only when Comparer&lt;T&gt;.Default reports a
	/// non-zero difference, and returns whether it did. An explicit null name throws before any
	/// comparison.
	/// </summary>
	protected bool NotifyPropertyChangedIfNeeded<T>( ref T? currentValue, T? proposedValue, [CallerMemberName] string? propertyName = null )
	{
		if( propertyName is null )
			throw new ArgumentNullException( nameof( propertyName ) );

		if( Comparer<T>.Default.Compare( currentValue, proposedValue ) is 0 )
			return false;

		else
		{
			currentValue = proposedValue;
			NotifyPropertyChanged( propertyName );
			return true;
		}
	}

	#endregion

	#region Properties

	public IInputElement CommandTarget
	{
		get => ( IInputElement? )GetValue( CommandTargetProperty );
		set => SetValue( CommandTargetProperty, value );
	}

	public FixedToolBarOrientation Orientation
	{
		get => ( FixedToolBarOrientation )GetValue( OrientationProperty );
		set => SetValue( OrientationProperty, value );
	}

	public UIElementCollection NearItems
		=> PART_NearItemsPanel?.Children ?? _unattachedNearItems!;

	public UIElementCollection FarItems
		=> PART_FarItemsPanel?.Children ?? _unattachedFarItems!;

	public UIElement? StretchedItem
	{
		get => PART_StretchedItemPresenter is not null ? ( UIElement? )PART_StretchedItemPresenter.Content : _unattachedStretchedItem;

		set
		{
			// Compares against the getter, so the check runs against whichever store is active,
			// presenter content or field.
			if( StretchedItem == value )
				return;

			if( PART_StretchedItemPresenter is not null )
				PART_StretchedItemPresenter.Content = value;

			else
				_unattachedStretchedItem = value;

			NotifyPropertyChanged();
		}
	}

	#endregion

	#region Methods

	public override void OnApplyTemplate( )
	{
		// Read before the part fields are reassigned, so these are the unattached stores, or the
		// previous template's panels when a template is reapplied.
		var oldNearItems = NearItems;
		var oldFarItems = FarItems;
		var oldStretchedItem = StretchedItem;

		base.OnApplyTemplate();

		PART_NearItemsPanel = this.GetRequiredTemplatePart<StackPanel>( nameof( PART_NearItemsPanel ) );
		PART_FarItemsPanel = this.GetRequiredTemplatePart<StackPanel>( nameof( PART_FarItemsPanel ) );
		PART_StretchedItemPresenter = this.GetRequiredTemplatePart<ContentPresenter>( nameof( PART_StretchedItemPresenter ) );

		// The collections are compared by reference, and a new panel brings a new Children
		// collection. Items are copied to a list and cleared from the old store before being
		// added, because a UIElement can have only one visual parent.
		if( oldNearItems != NearItems )
		{
			var items = oldNearItems.OfType<UIElement>().ToList();
			if( PART_NearItemsPanel is not null )
			{
				oldNearItems.Clear();
				PART_NearItemsPanel.Children.AddMany( items );
			}
			else
			{
				// With no panel found, the old collection is kept as the unattached store.
				_unattachedNearItems = oldNearItems;
			}

			NotifyPropertyChanged( nameof( NearItems ) );
		}

		if( oldFarItems != FarItems )
		{
			var items = oldFarItems.OfType<UIElement>().ToList();
			if( PART_FarItemsPanel is not null )
			{
				oldFarItems.Clear();
				PART_FarItemsPanel.Children.AddMany( items );
			}
			else
			{
				_unattachedFarItems = oldFarItems;
			}

			NotifyPropertyChanged( nameof( FarItems ) );
		}

		// Assigning through the setter moves the item into the new presenter. The setter's check
		// compares against the presenter's current content, so an item the presenter does not
		// already hold is moved and announced.
		StretchedItem = oldStretchedItem;
	}

	#endregion
}
