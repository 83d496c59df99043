/*
 * Extends the stock text column with column-level header and cell alignment, a default side
 * margin, ellipsis trimming and an optional ForegroundBinding for the text colour. All display
 * TextBlocks share one Style based on ElementStyle. UpdateTextStyle rebuilds that Style whenever
 * the foreground options or ElementStyle change, and GenerateElement applies it. The foreground
 * setters also raise an ElementStyle change for cells already shown. Unless
 * ForegroundBindingIgnoresSelection is set, the binding's colour is applied through triggers that
 * skip a selected row while the grid has keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace BriroZo.Wpf.Controls;

public class DataGridTextColumn : System.Windows.Controls.DataGridTextColumn
{
	public static readonly DependencyProperty HorizontalHeaderAlignmentProperty =
		DataGridColumnHelper.HorizontalHeaderAlignmentProperty.AddOwner(typeof(DataGridTextColumn));
	public static readonly DependencyProperty VerticalHeaderAlignmentProperty =
		DataGridColumnHelper.VerticalHeaderAlignmentProperty.AddOwner(typeof(DataGridTextColumn));

	public static readonly DependencyProperty HorizontalAlignmentProperty =
		FrameworkElement.HorizontalAlignmentProperty
						.AddOwner(typeof(DataGridTextColumn),
								  new PropertyMetadata(HorizontalAlignment.Stretch));
	public static readonly DependencyProperty VerticalAlignmentProperty =
		FrameworkElement.VerticalAlignmentProperty
						.AddOwner(typeof(DataGridTextColumn),
								  new PropertyMetadata(VerticalAlignment.Center));
	/// <summary>
	/// Default margin is 5 on the left and right and none at the top and bottom.
	/// </summary>
	public static readonly DependencyProperty MarginProperty =
		FrameworkElement.MarginProperty.AddOwner(typeof(DataGridTextColumn),
												 new PropertyMetadata(new Thickness(5, 0, 5, 0)));

	/// <summary>
	/// One instance, based on ElementStyle, shared by every TextBlock this column generates.
	/// UpdateTextStyle edits it in place until it is sealed or ElementStyle changes, then replaces it.
	/// </summary>
	private Style _textStyle = new();
	private BindingBase? _foregroundBinding;
	private bool _foregroundBindingIgnoresSelection;
	/// <summary>
	/// Built from _foregroundBinding and kept so UpdateTextStyle can remove it from a reused style;
	/// the same instance also sits inside both triggers.
	/// </summary>
	private Setter? _foregroundSetter;
	/// <summary>
	/// Triggers that the last UpdateTextStyle call added to _textStyle, removed and rebuilt on the
	/// next call.
	/// </summary>
	private List<TriggerBase> _foregroundDataTriggers = new();

	public DataGridTextColumn()
	{
		HeaderStyle = this.GetDefaultHeaderStyle();
	}

	protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
	{
		var text = (TextBlock)base.GenerateElement(cell, dataItem);

		text.SetBinding(HorizontalAlignmentProperty, this);
		text.SetBinding(VerticalAlignmentProperty, this);
		text.SetBinding(MarginProperty, this);

		// Catches a changed ElementStyle. A new column starts with both BasedOn and ElementStyle
		// null, so the empty initial style is used as it is.
		if (_textStyle.BasedOn != ElementStyle)
		{
			UpdateTextStyle();
		}
		// Applying the style seals it, so a later UpdateTextStyle call creates a new one instead
		// of editing this one.
		text.Style = _textStyle;

		text.TextTrimming = TextTrimming.CharacterEllipsis;

		return text;
	}

	protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
	{
		var textBox = (TextBox)base.GenerateEditingElement(cell, dataItem);

		textBox.SetBinding(HorizontalAlignmentProperty, this);
		textBox.SetBinding(VerticalAlignmentProperty, this);

		if (ForegroundBinding != null)
		{
			// The editing TextBox takes the foreground binding directly, whatever
			// ForegroundBindingIgnoresSelection says.
			textBox.SetBinding(TextBlock.ForegroundProperty, ForegroundBinding);
		}

		return textBox;
	}

	public HorizontalAlignment HorizontalHeaderAlignment
	{
		get => (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty);
		set => SetValue(HorizontalHeaderAlignmentProperty, value);
	}

	public VerticalAlignment VerticalHeaderAlignment
	{
		get => (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty);
		set => SetValue(VerticalHeaderAlignmentProperty, value);
	}

	public HorizontalAlignment HorizontalAlignment
	{
		get => (HorizontalAlignment)GetValue(HorizontalAlignmentProperty);
		set => SetValue(HorizontalAlignmentProperty, value);
	}

	public VerticalAlignment VerticalAlignment
	{
		get => (VerticalAlignment)GetValue(VerticalAlignmentProperty);
		set => SetValue(VerticalAlignmentProperty, value);
	}

	public Thickness Margin
	{
		get => (Thickness)GetValue(MarginProperty);
		set => SetValue(MarginProperty, value);
	}

	public BindingBase? TextBinding
	{
		get => Binding;
		set => Binding = value;
	}

	public override BindingBase? Binding
	{
		get => base.Binding;
		set
		{
			base.Binding = value;
			this.InitHeader();
		}
	}

	public BindingBase? ForegroundBinding
	{
		get => _foregroundBinding;
		set
		{
			// Compares references, so assigning the same binding instance again does nothing.
			if (_foregroundBinding == value)
			{
				return;
			}
			_foregroundBinding = value;
			UpdateTextStyle();
			NotifyPropertyChanged(nameof(ElementStyle));
		}
	}

	public bool ForegroundBindingIgnoresSelection
	{
		get => _foregroundBindingIgnoresSelection;
		set
		{
			if (_foregroundBindingIgnoresSelection == value)
			{
				return;
			}
			_foregroundBindingIgnoresSelection = value;

			UpdateTextStyle();
			NotifyPropertyChanged(nameof(ElementStyle));
		}
	}

	private void UpdateTextStyle()
	{
		// A sealed style can't be edited, and a changed ElementStyle needs a new BasedOn, so in
		// both cases the method starts over with a fresh style.
		if (_textStyle.IsSealed || _textStyle.BasedOn != ElementStyle)
		{
			_textStyle = new Style(typeof(TextBlock), ElementStyle);
		}
		// These removals only matter when the current style is reused; on a fresh style they find
		// nothing.
		if (_foregroundSetter != null)
		{
			_textStyle.Setters.Remove(_foregroundSetter);
		}
		foreach (var trigger in _foregroundDataTriggers)
		{
			_textStyle.Triggers.Remove(trigger);
		}
		_foregroundDataTriggers.Clear();

		_foregroundSetter = _foregroundBinding != null ?
			new Setter(TextBlock.ForegroundProperty, _foregroundBinding) : null;

		// With no foreground binding the style adds nothing, so the TextBlock keeps the foreground
		// it would otherwise get.
		if (_foregroundSetter == null)
		{
			return;
		}

		if (ForegroundBindingIgnoresSelection)
		{ 
			_textStyle.Setters.Add(_foregroundSetter);
			return;
		}

		// Covers a selected row while the grid lacks keyboard focus, where the binding's colour
		// applies. A selected row in a focused grid matches neither trigger and keeps the
		// selection foreground.
		_foregroundDataTriggers.Add(new MultiDataTrigger
		{
			Conditions =
			{
				new Condition(new Binding
				{
					Path = new PropertyPath(Selector.IsSelectedProperty),
					RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
					{
						AncestorType = typeof(DataGridRow)
					}
				}, true),
				new Condition(new Binding
				{
					Path = new PropertyPath(UIElement.IsKeyboardFocusWithinProperty),
					RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
					{
						AncestorType = typeof(DataGrid)
					}
				}, false)
			},
			Setters =
			{
				_foregroundSetter
			}
		});

		// Covers a row that is not selected, where the binding's colour applies whatever the
		// focus.
		_foregroundDataTriggers.Add(new DataTrigger
		{
			Binding = new Binding
			{
				Path = new PropertyPath(Selector.IsSelectedProperty),
				RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
				{
					AncestorType = typeof(DataGridRow)
				}
			},
			Value = false,
			Setters =
			{
				_foregroundSetter
			}
		});

		foreach (var trigger in _foregroundDataTriggers)
		{
			_textStyle.Triggers.Add(trigger);
		}
	}
}
