/*
 * Code-behind for a control that lists the inspectors of `CompanyInfo.Current` and lets the user
 * add, edit, delete, reorder them and change their photos. Each command handler edits the
 * `Inspectors` collection and then raises the `MarkDirty` routed event from this control. The
 * constructor handles that same event by restarting `SaveTimer`, so changes batch into one delayed
 * save. The edit command works on a JSON copy, so cancelling the editor leaves the listed
 * inspector unchanged.
 */
using BriroZo.Core;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Media;
using Newtonsoft.Json;
using TorraRa.Model;
using TorraRa.Wpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Commands = BriroZo.Wpf.Commands.CommonCommands;

namespace TorraRa.Wpf.Controls;

public partial class InspectorList : UserControl
{
	/// <summary>
	/// The `Save` method group binds to the `CompanyInfo.Current` instance that exists when this
	/// control is created. Each `Restart` call pushes the save back by two seconds.
	/// </summary>
	readonly DelayedActionManager SaveTimer = new(TimeSpan.FromSeconds(2), CompanyInfo.Current.Save);

	/// <summary>
	/// Identifies the <see cref="Inspectors"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty InspectorsProperty =
		DependencyProperty.Register(nameof(Inspectors), typeof(InspectorCollection), typeof(InspectorList),
			new FrameworkPropertyMetadata(null));

	#region Constructor
	public InspectorList()
	{
		InitializeComponent();
		InitializeCommands();

		Inspectors = CompanyInfo.Current.Inspectors;
		DataContext = this;

		// `MarkDirty` events raised by this control or by its children all land here, so every
		// change restarts the same timer.
		AddHandler(RoutedEvents.MarkDirtyEvent,
			new RoutedEvents.MarkDirtyEventHandler((s, e) => SaveTimer.Restart()));
		// Any key press inside the control counts as a change, so typing in an inspector's fields
		// also delays the save.
		PreviewKeyDown += (s, e) => RoutedEvents.MarkDirty(this);
	}
	#endregion

	#region Public properties
	/// <summary>
	/// Gets or sets the inspectors to be displayed by this control.
	/// </summary>
	public InspectorCollection Inspectors
	{
		get => (InspectorCollection)GetValue(InspectorsProperty);
		set => SetValue(InspectorsProperty, value);
	}
	#endregion

	#region Command handling

	#region Bindings
	void InitializeCommands() =>
		CommandBindings
			.Add(ApplicationCommands.New,
				NewInspector_Executed,
				NewInspector_CanExecute)
			.Add(ApplicationCommands.Open,
				EditInspector_Executed)
			.Add(ApplicationCommands.Delete,
				DeleteInspector_Executed)
			.Add(Commands.MoveUp,
				MoveItemUp_Executed,
				MoveItemUp_CanExecute)
			.Add(Commands.MoveDown,
				MoveItemDown_Executed,
				MoveItemDown_CanExecute);
	#endregion

	#region New

	void NewInspector_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = Inspectors != null;
	}

	void NewInspector_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		var inspector = new Inspector();
		var ownerWindow = Window.GetWindow(this);
		// The inspector is added only after the editor confirms, so a cancelled dialog leaves the
		// collection unchanged.
		var ok = InspectorEditor.Show(ownerWindow, inspector, true);

		if (ok)
		{
			Inspectors?.Add(inspector);
			MainScrollViewer.ScrollToEnd();
			RoutedEvents.MarkDirty(this);
		}
	}
	#endregion

	#region Edit

	void EditInspector_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		if (e.Parameter is not Inspector originalInspector
			|| Inspectors == null)
			return;

		// The round trip through JSON gives the editor a separate copy, built from the properties
		// Json.NET serializes.
		var serialized = JsonConvert.SerializeObject(originalInspector);
		var newInspector = JsonConvert.DeserializeObject<Inspector>(serialized);
		var ownerWindow = Window.GetWindow(this);
		var ok = InspectorEditor.Show(ownerWindow, newInspector, false);

		if (ok)
		{
			// The edited copy replaces the original at the same position. If the original is no
			// longer in the collection, the copy is appended instead.
			var originalIx = Inspectors.IndexOf(originalInspector);
			if (originalIx >= 0)
				Inspectors[originalIx] = newInspector;
			else
				Inspectors.Add(newInspector);

			RoutedEvents.MarkDirty(this);
		}
	}
	#endregion

	#region Delete
	void DeleteInspector_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		if (e.Parameter is not Inspector inspector) return;

		// Nothing is removed unless the user confirms the prompt.
		if (!Prompts.Delete(inspector, null))
			return;

		Inspectors?.Remove(inspector);
		RoutedEvents.MarkDirty(this);
	}
	#endregion

	#region Change photo
	void PhotoButton_Click(object sender, RoutedEventArgs e)
	{
		// The photo button sits inside an item template, so its `DataContext` is the inspector it
		// belongs to.
		if ((sender as FrameworkElement)?.DataContext is not Inspector inspector)
			return;

		var result = ImageInfoUtil.OpenImageFile("Select Profile Photo");

		// A null result means no image was chosen, and the photo stays unchanged.
		if (result != null)
		{
			inspector.ProfilePhoto = result;
			RoutedEvents.MarkDirty(this);
		}
	}
	#endregion

	#region Move up
	void MoveItemUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;

		// If the parameter is not an inspector, `CanExecute` keeps its default of false.
		if (e.Parameter is not Inspector inspector
			|| Inspectors is not { } inspectors)
			return;

		var index = inspectors.IndexOf(inspector);
		// An index of 0 (already first) or -1 (not in the list) disables the command.
		e.CanExecute = index > 0;
	}

	void MoveItemUp_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		if (e.Parameter is not Inspector inspector
			|| Inspectors is not { } inspectors)
			return;

		var ix = inspectors.IndexOf(inspector);
		// Index 3 moves to 2, for example. The `CanExecute` check keeps `ix` above 0.
		inspectors.Move(ix, ix - 1);
		InspectorsItemsControl.ScrollItemIntoView(inspector, "PART_PhotoAndButtons");
		RoutedEvents.MarkDirty(this);
	}
	#endregion

	#region Move down
	void MoveItemDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;

		if (e.Parameter is not Inspector inspector
			|| Inspectors is not { } inspectors)
			return;

		var ix = inspectors.IndexOf(inspector);
		// With 5 items, index 4 is last and the command is disabled.
		e.CanExecute = ix < inspectors.Count - 1;
	}

	void MoveItemDown_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		if (e.Parameter is not Inspector inspector
			|| Inspectors is not { } inspectors)
			return;

		var ix = inspectors.IndexOf(inspector);
		inspectors.Move(ix, ix + 1);
		InspectorsItemsControl.ScrollItemIntoView(inspector, "PART_PhotoAndButtons");
		RoutedEvents.MarkDirty(this);
	}
	#endregion
	#endregion
}
