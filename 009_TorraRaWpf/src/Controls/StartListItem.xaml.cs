/*
 * A lookless list entry with a title, a description and an icon that runs a caller-supplied Action
 * when the title button in its template is clicked. The static constructor registers the
 * dependency properties and points the default style at this type. OnApplyTemplate then wires the
 * required PART_TitleHyperlink button to a handler that finds the owning item and invokes its
 * Action.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorraRa.Wpf.Controls;

public class StartListItem : ContentControl
{
	#region Dependency Properties

	public static readonly DependencyProperty TitleProperty;
	public static readonly DependencyProperty DescriptionProperty;
	public static readonly DependencyProperty IconGeometryProperty;

	#endregion

	#region Constructors

	static StartListItem()
	{
		TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(StartListItem),
				new FrameworkPropertyMetadata(default));

		DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(StartListItem),
				new FrameworkPropertyMetadata(default));

		IconGeometryProperty = DependencyProperty.Register(nameof(IconGeometry), typeof(Geometry), typeof(StartListItem),
				new FrameworkPropertyMetadata(default));

		// Style lookup uses this type as its key, so a theme style for StartListItem must supply
		// the template, including the named button.
		DefaultStyleKeyProperty.OverrideMetadata(typeof(StartListItem), new FrameworkPropertyMetadata(typeof(StartListItem)));
	}

	#endregion

	#region Public Overrides

	public override void OnApplyTemplate()
	{
		// The template must contain a Button named PART_TitleHyperlink. The handler is attached to
		// whichever button the current template provides.
		var titleHyperlink = this.GetRequiredTemplatePart<Button>("PART_TitleHyperlink");
		titleHyperlink.Click += TitleHyperlink_Click;

		base.OnApplyTemplate();
	}

	#endregion
	#region Private Methods

	private void TitleHyperlink_Click(object sender, RoutedEventArgs e)
	{
		var source = sender as FrameworkElement;
		// The owner is found by walking up from the clicked button. A sender that is not a
		// FrameworkElement yields null, and the next line then does nothing.
		var topParent = source is FrameworkElement ? source.FindAncestorOfType<StartListItem>() : null!;
		topParent?.Action?.Invoke();
	}

	#endregion

	#region Public Properties

	public string Title
	{
		get => (string)GetValue(TitleProperty);
		set => SetValue(TitleProperty, value);
	}

	public string Description
	{
		get => (string)GetValue(DescriptionProperty);
		set => SetValue(DescriptionProperty, value);
	}

	public Geometry IconGeometry
	{
		get => (Geometry)GetValue(IconGeometryProperty);
		set => SetValue(IconGeometryProperty, value);
	}

	/// <summary>
	/// This is a plain CLR property rather than a dependency property, so it is set in code and
	/// cannot be the target of a binding. If it is left null, clicks have no effect.
	/// </summary>
	public Action? Action { get; set; }

	#endregion
}
