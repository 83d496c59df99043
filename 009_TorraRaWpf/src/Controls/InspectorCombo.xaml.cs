/*
 * Fills a combo box with a no-selection entry followed by CompanyInfo.Current.Inspectors and binds
 * its selection two-way to the Inspector dependency property. A null Inspector is shown by
 * selecting the placeholder text, and selecting that text writes null back. All of this is set up
 * in OnInitialized, after InitializeComponent has created PART_ComboBox.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

using BriroZo.Wpf.Converters;
using BriroZo.Wpf.Placeholders;

using TorraRa.Model;



namespace TorraRa.Wpf.Controls;

/// <summary>
/// Interaction logic for InspectorCombo.xaml
/// </summary>
public partial class InspectorCombo : IComponentConnector
{
	// Dependency Properties
	public static readonly DependencyProperty InspectorProperty = DependencyProperty.Register("Inspector", typeof(Inspector), typeof(InspectorCombo), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

	/// <summary>
	/// Static, so setting NoSelectionText on any InspectorCombo changes the text for every
	/// instance.
	/// </summary>
	private static readonly NoSelectionPlaceholder NoSelectionPlaceholder = new("No Inspector", null);

	protected override void OnInitialized(EventArgs e)
	{
		InitializeComponent();

		CompositeCollection composite = [];
		CollectionContainer inspectors = new() { Collection = CompanyInfo.Current.Inspectors };

		// The text string itself is the first item. ConvertSelection returns an equal string for a
		// null Inspector, so that entry becomes selected.
		composite.Add(NoSelectionText);
		// The container places the inspector list after the placeholder, so the placeholder always
		// stays first.
		composite.Add(inspectors);

		PART_ComboBox.ItemsSource = composite;
		// The choice is carried to Inspector through ConvertSelection and ConvertSelectionBack.
		PART_ComboBox.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(Inspector)) { Source = this, Mode = BindingMode.TwoWay, Converter = new InlineConverter { Convert = ConvertSelection, ConvertBack = ConvertSelectionBack } });

		base.OnInitialized(e);
	}

	public Inspector? Inspector
	{
		get => (Inspector?)GetValue(InspectorProperty);
		set => SetValue(InspectorProperty, value);
	}

	public string NoSelectionText
	{
		get => NoSelectionPlaceholder.DisplayText;
		set => NoSelectionPlaceholder.DisplayText = value;
	}

	public object? ConvertSelection(object? value)
	{
		return value is Inspector user ? user : NoSelectionText;
	}

	public object? ConvertSelectionBack(object? value)
	{
		// Any item that is not an Inspector, meaning the placeholder text, is written back as
		// null.
		return value is Inspector user ? user : null;
	}
}
