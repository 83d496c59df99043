/*
 * Base for controls that show a formula: it raises PropertyChanged for a changed property and then
 * for any dependent names passed with it. It also holds the unit, number format, result label and
 * result color that subclasses use to build their formula text. Each setter here also notifies
 * FormatString, so bound formula text is read again whenever a display setting changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Interaction logic for FormulaView.xaml
/// </summary>
public abstract partial class FormulaView : UserControl, INotifyPropertyChanged
{
	public event PropertyChangedEventHandler PropertyChanged;
	protected void OnPropertyChanged([CallerMemberName] string propertyName = null, params string[] alsoNotify)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		// Notify dependent properties too
		alsoNotify.ForEach(a =>
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(a));
		});
	}

	protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null, params string[] alsoNotify)
	{
		// Equals(object, object) compares strings by value, so assigning the same text again
		// raises no notification and returns false.
		if (!Equals(field, value))
		{
			field = value;
			// A null alsoNotify becomes an empty array, so OnPropertyChanged gets something to
			// iterate.
			OnPropertyChanged(propertyName, alsoNotify ?? System.Array.Empty<string>());
			return true;
		}

		return false;
	}

	private string _unit = "units";
	public string Unit
	{
		get => _unit;
		set => SetProperty(ref _unit, value, nameof(Unit), nameof(FormatString));
	}

	private string _numberFormat = "0.##";
	public string NumberFormat
	{
		get => _numberFormat;
		set => SetProperty(ref _numberFormat, value, nameof(NumberFormat), nameof(FormatString));
	}

	public abstract double? Result { get; }

	private string _resultLabel = "results";
	public string ResultLabel
	{
		get => _resultLabel;
		set => SetProperty(ref _resultLabel, value, nameof(ResultLabel), nameof(FormatString));
	}

	private string _resultColor = "green";
	public string ResultColor
	{
		get => _resultColor;
		set => SetProperty(ref _resultColor, value, nameof(ResultColor), nameof(FormatString));
	}

	/// <summary>
	/// Subclasses build this from their inputs and the display settings above.
	/// </summary>
	public abstract string FormatString { get; }

	public FormulaView()
	{
		InitializeComponent();
	}
}
