/*
 * Text entry with a prompt: Prompt defaults to "Value" and Text to an empty string. Text binds
 * two-way by default, so a binding writes user edits back to its source without Mode=TwoWay.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Interaction logic for InlineTextBox.xaml
/// </summary>
public partial class InlineTextBox
{
	public InlineTextBox() => InitializeComponent();

	public static readonly DependencyProperty PromptProperty =
		DependencyProperty.Register(nameof(Prompt), typeof(string), typeof(InlineTextBox),
			new FrameworkPropertyMetadata("Value"));

	public string Prompt
	{
		get => (string)GetValue(PromptProperty);
		set => SetValue(PromptProperty, value);
	}

	public static readonly DependencyProperty TextProperty =
		DependencyProperty.Register(nameof(Text), typeof(string), typeof(InlineTextBox),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

	public string Text
	{
		get => (string)GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}
}
