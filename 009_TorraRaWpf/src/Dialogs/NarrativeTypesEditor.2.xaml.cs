/*
 * Edits the name, color and description of a context's narrative type presets, one selected list
 * item at a time. The Finished callback reports the chosen type on ItemChosen, or null on Close.
 * Changing the selection reloads the detail fields through UpdateUIFromModel. UpdateModelFromUI
 * requires a non-blank name that is unique ignoring case, then writes the fields back and reloads
 * them. IsDirty compares the fields with the selected type. Edits are saved or discarded when
 * focus leaves the detail grid or the editor tab, and through the ISupportsIsDirtyCheck members.
 */
namespace TorraRa.Wpf.Dialogs;

/// <summary>
/// Interaction logic for NarrativeTypesEditor.xaml
/// </summary>
public partial class NarrativeTypesEditor : ISupportsIsDirtyCheck
{
	public NarrativeTypesEditor(Context context, FinishedDelegate finished)
	{
		InitializeComponent();
		
		var typeDescription=typeof(NarrativeType).GetDescription();
		HeadingTextBlock.Text=$"Edit {typeDescription} Presets for {context.Name}";

		Context =context;
		// The list shows the context's own collection, so saved edits change the context's
		// instances directly.
		NarrativeTypesListBox.ItemsSource=Context.NarrativeTypes;
		Finished=finished;

		UpdateUIFromModel();
	}

	protected override void InitializeCommands()
	{
		base.InitializeCommands();
		CommandBindings.Add(CommonCommands.ItemChosen,ItemChosen_Executed)
			.Add(ApplicationCommands.Close,Close_Executed);
	}

	void ItemChosen_Executed(object sender,ExecutedRoutedEventArgs e)
	{
		e.Handled=true;
		Finished(NarrativeTypesListBox.SelectedItem as NarrativeType);
	}

	void Close_Executed(object sender,ExecutedRoutedEventArgs e)
	{
		e.Handled=true;
		Finished(null);
	}

	public Context                       Context  { get; }
	public FinishedDelegate              Finished { get; }
	private NarrativeType? SelectedNarrativeType => NarrativeTypesListBox?.SelectedItem as NarrativeType;

	private string?        ProposedName        => NameTextBox.Text.TrimToNull();
	private string?        ProposedDescription => DescriptionTextBox.Text.TrimToNull();
	private ColorInfo?     ProposedColorInfo   => ColorPicker.SelectedColor?.ConvertTo<ColorInfo>();
	
	#region ISupportsIsDirty/save check members.

	public bool IsDirty
	{
		get
		{
			if(SelectedNarrativeType is not { } narrativeType) return false;
			// Any one of the three fields differing marks the editor dirty; with nothing selected
			// it is never dirty.
			return ProposedName!=narrativeType.Name||
				ProposedColorInfo!=narrativeType.ColorInfo||
				ProposedDescription!=narrativeType.Description;
		}
	}

	bool ISupportsIsDirtyCheck.SaveChanges()
	{
		return UpdateModelFromUI();
	}

	void ISupportsIsDirtyCheck.DiscardChanges()
	{
		UpdateUIFromModel();
	}

	#endregion
	
	void UpdateUIFromModel()
	{
		var narrativeType=SelectedNarrativeType;
		NameTextBox.Text=narrativeType?.Name;
		ColorPicker.SelectedColor=narrativeType?.ColorInfo?.ConvertTo<Color>();
		DescriptionTextBox.Text=narrativeType?.Description;

		if(narrativeType!=null)
		{
			DetailsLabeledItemPanel.Visibility=Visibility.Visible;
			NoSelectionMessage.Visibility=Visibility.Collapsed;
		}
		else
		{
			DetailsLabeledItemPanel.Visibility=Visibility.Collapsed;
			NoSelectionMessage.Visibility=Visibility.Visible;
		}
	}

	bool UpdateModelFromUI()
	{
		var narrativeType=SelectedNarrativeType;
		// With no selection there is nothing to validate, so callers see success.
		if(narrativeType==null) return true; // nothing to do here.
		
		if(ProposedName==null)
		{
			const string message="The name cannot be blank.\n\nWould you like to revert to the previous value?";
			// Answering yes only restores the old name in the box; the save still reports failure,
			// so focus stays or the operation is cancelled.
			var revert=Prompts.YesNo("Name Cannot Be Blank",message);
			if(revert) NameTextBox.Text=narrativeType.Name;
			return false;
		}
		// The selected type is excluded by reference, so changing only the case, e.g. 'intro' to
		// 'Intro', is not a clash.
		var existingNarrativeType
			=Context.NarrativeTypes.Where(narrativeType=>!ReferenceEquals(narrativeType,SelectedNarrativeType))
				.FirstOrDefault(narrativeType=>string.Equals(narrativeType.Name,ProposedName,StringComparison.OrdinalIgnoreCase));
		if(existingNarrativeType!=null)
		{
			var message=$"There is already a narrative type with the name '{existingNarrativeType.Name}'.\n"+
				$"Please choose another name.\n\n"+
				$"Would you like to revert to the previous value?";
			var revert=Prompts.YesNo("Existing Narrative Type",message);
			if(revert) NameTextBox.Text=narrativeType.Name;
			return false;
		}
		narrativeType.Name        = ProposedName;
		// A cleared color picker is stored as black.
		narrativeType.ColorInfo   = ProposedColorInfo??ColorInfo.Black;
		narrativeType.Description = ProposedDescription;
		// Reloading shows exactly what was stored.
		UpdateUIFromModel();
		return true;
	}

	private void EditDetailGrid_PreviewLostKeyboardFocus(object sender,KeyboardFocusChangedEventArgs e)
	{
		if(!IsDirty) return;
		if(e.NewFocus is not FrameworkElement newFocusElement) return;
		// Only focus moving to another element of the same window outside this editor triggers the
		// prompt.
		var focusLeavingOurHierarchy=!newFocusElement.IsDescendantOf(this)&&
			newFocusElement.IsDescendantOf(Window.GetWindow(this)!);
		if(!focusLeavingOurHierarchy) return;
		switch(Prompts.SaveChanges())
		{
			case YesNoCancelResult.Yes:
				e.Handled=!UpdateModelFromUI();
				break;
			case YesNoCancelResult.No:
				UpdateUIFromModel();
				break;
			case YesNoCancelResult.Cancel:
				// A handled event cancels the focus move, keeping the user in the detail fields.
				e.Handled=true;
				break;
		}

		base.OnPreviewLostKeyboardFocus(e);
	}

	private void NarrativeTypesListBox_SelectionChanged(object sender,SelectionChangedEventArgs e)
	{
		// Reloads the fields from the new selection and puts focus in the name box.
		UpdateUIFromModel();
		NameTextBox.Focus();
	}

	private void TabItem_PreviewLostKeyboardFocus(object sender,KeyboardFocusChangedEventArgs e)
	{
		if(!IsDirty) return;
		var window=Window.GetWindow(this);
		if(window is null) return;
		if(SelectedNarrativeType==null) return;
		if(e.NewFocus is not FrameworkElement newFocusElement) return;
		// Unlike the detail grid handler, this saves without asking whenever focus leaves
		// EditorTab for elsewhere in the window; a failed save keeps focus in the tab.
		var focusLeavingOurHierarchy=!newFocusElement.IsDescendantOf(EditorTab)&&
			newFocusElement.IsDescendantOf(window);
		if(!focusLeavingOurHierarchy) return;

		var success=UpdateModelFromUI();
		e.Handled=!success;
	}
	
	#region Embedded Types
	
	/// <summary>
	/// Receives the chosen narrative type, or null when the editor is closed without a choice.
	/// </summary>
	public delegate void FinishedDelegate(NarrativeType? narrativeType);
	
	#endregion
}
