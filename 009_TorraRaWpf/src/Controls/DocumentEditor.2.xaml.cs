/*
 * Edits the name and, for text documents, the content of a document when exactly one is selected,
 * keeping the model and the text boxes in step. UpdateUIFromModel copies the document into the
 * editor, or shows a message when zero or several are selected. UpdateModelFromUI validates the
 * name, writes edits back, and returns false when it refuses. IsDirty compares the document with
 * the trimmed box values. It drives the Save and Cancel commands, the prompt when the window
 * closes, and the prompt when focus leaves the editor.
 */
namespace TorraRa.Wpf.Controls;

/// <summary>
/// Interaction logic for DocumentEditor.xaml
/// </summary>
public partial class DocumentEditor:ISupportsIsDirtyCheck
{
	#region Command Handling

	private void InitializeCommands()
	{
		CommandBindings.Add(ApplicationCommands.Save,Save_Executed,Save_CanExecute)
			.Add(CommonCommands.Cancel,Cancel_Executed,Cancel_CanExecute);
	}

	private void Save_CanExecute(object sender,CanExecuteRoutedEventArgs e)
	{
		e.Handled=true;
		// Save and Cancel are both enabled only while the boxes differ from the model.
		e.CanExecute=IsDirty;
	}

	private void Save_Executed(object sender,ExecutedRoutedEventArgs e)
	{
		e.Handled=true;
		UpdateModelFromUI();
	}
	private void Cancel_CanExecute(object sender,CanExecuteRoutedEventArgs e)
	{
		e.Handled=true;
		e.CanExecute=IsDirty;
	}

	private void Cancel_Executed(object sender,ExecutedRoutedEventArgs e)
	{
		e.Handled=true;
		var userWantsToDiscard=Prompts.DiscardChanges();
		if(!userWantsToDiscard) return;
		UpdateUIFromModel();
	}

	#endregion

	#region Initialization and Properties
	
	private List<Document> _documents=[];

	public DocumentEditor()
	{
		InitializeComponent();
		InitializeCommands();
		UpdateUIFromModel();
		Loaded+=DocumentEditor_Loaded;
	}

	private void DocumentEditor_Loaded(object sender,RoutedEventArgs e)
	{
		// Unhooking itself keeps a repeated Loaded event from adding further Unloaded and Closing
		// handlers.
		Loaded-=DocumentEditor_Loaded;
		Unloaded+=DocumentEditor_Unloaded;

		var window=Window.GetWindow(this)!;
		window.Closing+=Window_Closing;
	}

	private void DocumentEditor_Unloaded(object? sender,RoutedEventArgs e)
	{
		UpdateModelFromUI();
	}

	private void Window_Closing(object? sender,CancelEventArgs e)
	{
		if(!IsDirty) return;
		switch(Prompts.SaveChanges())
		{
			case YesNoCancelResult.Yes:
				// A refused save, such as a blank or duplicate name, cancels the close so the user
				// can correct it.
				e.Cancel=!UpdateModelFromUI();
				break;
			case YesNoCancelResult.No:
				UpdateUIFromModel();
				break;
			default:
				e.Cancel=true;
				break;
		}
	}

	public List<Document> Documents
	{
		get=>_documents;
		set
		{
			// Pending edits go to the old document first; if that save is refused, the UI is still
			// reloaded from the new list.
			UpdateModelFromUI();
			_documents=value;
			UpdateUIFromModel();
			NameTextBox.Focus();
		}
	}

	/// <summary>
	/// Null unless the list holds exactly one document.
	/// </summary>
	public Document? Document=>Documents.Count==1?Documents[0]:null;

	private string? ProposedName        =>NameTextBox.Text.TrimToNull();
	private string? ProposedContent     =>ContentTextBox.Text.TrimToNull();

	#endregion

	#region ISupportsIsDirty members

	public bool IsDirty
	{
		get
		{
			if(Document is not {} document) return false;
			if(document.Name!=ProposedName) return true;
			// Only text documents compare content; any other kind is dirty through its name alone.
			if(document is TextDocument textDocument) return textDocument.Content!=ProposedContent;
			return false;
		}
	}

	#endregion

	#region Control State Management

	private void UpdateUIFromModel()
	{
		// With an empty list the message reads 'No Document Selected'; with three documents it
		// reads 'Multiple Documents Selected'.
		if(Documents.Count!=1)
		{
			MainLabeledPanel.Visibility=Visibility.Collapsed;
			NoEditorMessage.Visibility=Visibility.Visible;
			NoEditorMessage.Text=Documents.Count==0?"No Document Selected":"Multiple Documents Selected";
			return;
		}
		var document=Documents[0];
		MainLabeledPanel.Visibility=Visibility.Visible;
		NoEditorMessage.Visibility=Visibility.Collapsed;

		NameTextBox.Text=document.Name;
		switch(document)
		{
			case TextDocument textDocument:
				ContentTextBox.Text=textDocument.Content;
				break;
			case PdfDocument pdfDocument:
				ContentTextBox.Text="PDF Document";
				break;
		}
	}

	/// <summary>
	/// Update the <see cref="Document"/> entity with the data from <see cref="ProposedName"/> and <see cref="ProposedContent"/>.
	/// </summary>
	private bool UpdateModelFromUI()
	{
		if(Documents.Count!=1) return false;
		var document=Documents[0];
		var proposedName=ProposedName;
		if(proposedName==null)
		{
			MessageBox.Show("Name cannot be blank","Missing Name");
			return false;
		}
		// The uniqueness check runs only for documents that belong to a collection.
		if(document.OwningCollection!=null)
		{
			if(document.OwningCollection.IsNameInUse(proposedName,document))
			{
				MessageBox.Show($"The name '{proposedName}' is already in use.  Please choose another name.",
					"Name in use");
				return false;
			}
		}
		document.Name=proposedName;
		switch(document)
		{
			case TextDocument textDocument:
				textDocument.Content=ProposedContent;
				break;
			// PDF content is never written back; the content box is reset to its placeholder text.
			case PdfDocument pdfDocument:
				ContentTextBox.Text="PDF Document";
				break;
		}
		return true;
	}

	#endregion

	#region Event Handlers

	private void This_PreviewLostKeyboardFocus(object sender,KeyboardFocusChangedEventArgs e)
	{
		if(!IsDirty) return;
		if(e.NewFocus is not FrameworkElement newFocusElement) return;
		// Prompts only when focus moves to another element of the same window outside this editor.
		var focusLeavingOurHierarchy=!newFocusElement.IsDescendantOf(this)
			&&newFocusElement.IsDescendantOf(Window.GetWindow(this)!);
		if(!focusLeavingOurHierarchy) return;
		switch(Prompts.SaveChanges())
		{
			case YesNoCancelResult.Yes:
				// Marking the event handled cancels the focus move, keeping the user here when the
				// save fails or is cancelled.
				e.Handled=!UpdateModelFromUI();
				break;
			case YesNoCancelResult.No:
				UpdateUIFromModel();
				break;
			default:
				e.Handled=true;
				break;
		}
	}

	#endregion

	#region ISupportsIsDirtyCheck Implementation

	/// <summary>
	/// Reuse the same save and reload paths as the Save and Cancel commands.
	/// </summary>
	public bool SaveChanges()     =>UpdateModelFromUI();
	public void DiscardChanges()  =>UpdateUIFromModel();

	#endregion
}
