/*
 * Declares the application's routed UI commands as shared static fields, each built by
 * CreateUiCommand from its display text, a name, the owner type Commands and any number of key
 * gestures. Handlers attach to these fields through command bindings, and menus or buttons refer
 * to them by field. Several commands share one gesture, so which command a key combination runs
 * depends on which of the sharing commands is bound where the key is pressed. The last field
 * gathers the move commands into an array indexed by digit.
 */
using System.Windows.Input;

using static BriroZo.Wpf.Input.CommandHelper;

namespace TorraRa.Wpf;

public static class Commands
{
    /// <summary>
    /// OpenLibrary, ImportLibrary, OpenReport, Documents, ShowWithEstimates, FieldNotes and
    /// Estimate get no key gesture, so no key combination runs them and they are invoked only
    /// through elements or code that name them.
    /// </summary>
    public static readonly RoutedUICommand OpenLibrary = CreateUiCommand("Open Library...", nameof(OpenLibrary), typeof(Commands));

    public static readonly RoutedUICommand ImportLibrary = CreateUiCommand("Import Library...", nameof(ImportLibrary), typeof(Commands));

    /// <summary>
    /// Ctrl+O goes to importing images rather than to either Open command, since those have no
    /// gesture.
    /// </summary>
    public static readonly RoutedUICommand ImportImages = CreateUiCommand("Import Images...", nameof(ImportImages), typeof(Commands), CreateKeyGesture(Key.O, ModifierKeys.Control));

    public static readonly RoutedUICommand OpenReport = CreateUiCommand("Open Report...", nameof(OpenReport), typeof(Commands));

    /// <summary>
    /// Ctrl+G adds one category and Ctrl+Alt+G on the next command adds several; the New commands
    /// below use the same plain versus Alt pairing.
    /// </summary>
    public static readonly RoutedUICommand AddCategory = CreateUiCommand("Add Category", nameof(AddCategory), typeof(Commands), CreateKeyGesture(Key.G, ModifierKeys.Control));

    public static readonly RoutedUICommand AddMultipleCategories = CreateUiCommand("Add Multiple Categories", nameof(AddCategory), typeof(Commands), CreateKeyGesture(Key.G, ModifierKeys.Control | ModifierKeys.Alt));

    /// <summary>
    /// Ctrl+N is shared by AddImage, AddNarrative, AddNarrativeType, AddPrintConfiguration,
    /// NewLibrary and NewReport, so which one it runs depends on which of them is bound where the
    /// key is pressed.
    /// </summary>
    public static readonly RoutedUICommand AddImage = CreateUiCommand("Add Image", nameof(AddImage), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control));

    public static readonly RoutedUICommand AddNarrative = CreateUiCommand("Add Narrative", nameof(AddNarrative), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control));

    public static readonly RoutedUICommand AddNarrativeType = CreateUiCommand("Add Narrative Type", nameof(AddNarrativeType), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control));

    public static readonly RoutedUICommand AddPrintConfiguration = CreateUiCommand("Add Print Configuration", nameof(AddPrintConfiguration), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control));

    public static readonly RoutedUICommand ClosePage = CreateUiCommand("Close", nameof(ClosePage), typeof(Commands), CreateKeyGesture(Key.F4, ModifierKeys.Control));

    public static readonly RoutedUICommand Documents = CreateUiCommand("Documents", nameof(Documents), typeof(Commands));

    public static readonly RoutedUICommand NewLibrary = CreateUiCommand("New Library", nameof(NewLibrary), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control));

    /// <summary>
    /// Ctrl+Alt+N is shared with NewReportFromLibrary, mirroring how plain Ctrl+N is split between
    /// NewLibrary and NewReport.
    /// </summary>
    public static readonly RoutedUICommand NewLibraryFromReport = CreateUiCommand("New Library from Report", nameof(NewLibraryFromReport), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control | ModifierKeys.Alt));

    public static readonly RoutedUICommand NewReport = CreateUiCommand("New Report", nameof(NewReport), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control));

    public static readonly RoutedUICommand NewReportFromLibrary = CreateUiCommand("New Report from Library", nameof(NewReportFromLibrary), typeof(Commands), CreateKeyGesture(Key.N, ModifierKeys.Control | ModifierKeys.Alt));

    /// <summary>
    /// Ctrl+V alone pastes as a sibling, keeping the new item at the current level, while adding
    /// Shift pastes it one level down as a child.
    /// </summary>
    public static readonly RoutedUICommand PasteAsChild = CreateUiCommand("Paste as Child", nameof(PasteAsChild), typeof(Commands), CreateKeyGesture(Key.V, ModifierKeys.Control | ModifierKeys.Shift));

    public static readonly RoutedUICommand PasteAsSibling = CreateUiCommand("Paste as Sibling", nameof(PasteAsSibling), typeof(Commands), CreateKeyGesture(Key.V, ModifierKeys.Control));

    public static readonly RoutedUICommand GeneralInformation = CreateUiCommand("General Info", nameof(GeneralInformation), typeof(Commands), CreateKeyGesture(Key.D, ModifierKeys.Control));

    /// <summary>
    /// SaveChanges takes two gestures, Ctrl+S and Ctrl+Enter, and CancelChanges below is its
    /// counterpart on Ctrl+Escape.
    /// </summary>
    public static readonly RoutedUICommand SaveChanges = CreateUiCommand("Save Changes", nameof(SaveChanges), typeof(Commands), CreateKeyGesture(Key.S, ModifierKeys.Control), CreateKeyGesture(Key.Enter, ModifierKeys.Control));

    /// <summary>
    /// ShowIncludedItems and ShowWithImages both use Ctrl+I.
    /// </summary>
    public static readonly RoutedUICommand ShowIncludedItems = CreateUiCommand("Show Included", nameof(ShowIncludedItems), typeof(Commands), CreateKeyGesture(Key.I, ModifierKeys.Control));

    public static readonly RoutedUICommand ShowWithImages = CreateUiCommand("Show With Images", nameof(ShowWithImages), typeof(Commands), CreateKeyGesture(Key.I, ModifierKeys.Control));

    public static readonly RoutedUICommand ShowWithNotes = CreateUiCommand("Show With Notes", nameof(ShowWithNotes), typeof(Commands), CreateKeyGesture(Key.T, ModifierKeys.Control));

    public static readonly RoutedUICommand ShowWithEstimates = CreateUiCommand("Show With Estimates", nameof(ShowWithEstimates), typeof(Commands));

    public static readonly RoutedUICommand FieldNotes = CreateUiCommand("Field Notes", nameof(FieldNotes), typeof(Commands));

    public static readonly RoutedUICommand Estimate = CreateUiCommand("Estimate", nameof(Estimate), typeof(Commands));

    public static readonly RoutedUICommand CancelChanges = CreateUiCommand("Cancel Changes", nameof(CancelChanges), typeof(Commands), CreateKeyGesture(Key.Escape, ModifierKeys.Control));

    public static readonly RoutedUICommand EditList = CreateUiCommand("Edit List", nameof(EditList), typeof(Commands), CreateKeyGesture(Key.Enter, ModifierKeys.Alt));

    /// <summary>
    /// Right and Tab with no modifier move forward, and MoveToPreviousList mirrors them with Left
    /// and Shift+Tab.
    /// </summary>
    public static readonly RoutedUICommand MoveToNextList = CreateUiCommand("Move to Next List", nameof(MoveToNextList), typeof(Commands), CreateKeyGesture(Key.Right, ModifierKeys.None), CreateKeyGesture(Key.Tab, ModifierKeys.None));

    public static readonly RoutedUICommand MoveToPreviousList = CreateUiCommand("Move to Previous List", nameof(MoveToPreviousList), typeof(Commands), CreateKeyGesture(Key.Left, ModifierKeys.None), CreateKeyGesture(Key.Tab, ModifierKeys.Shift));

    /// <summary>
    /// Each direct-move command binds both the main-row digit and the keypad digit with Ctrl, so
    /// Ctrl+0 and Ctrl+NumPad0 both reach the editor, and Ctrl+1 to Ctrl+9 reach lists 1 to 9.
    /// </summary>
    public static readonly RoutedUICommand MoveToEditor = CreateUiCommand("Move to Editor", nameof(MoveToEditor), typeof(Commands), CreateKeyGesture(Key.D0, ModifierKeys.Control), CreateKeyGesture(Key.NumPad0, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList1 = CreateUiCommand("Move to List 1", nameof(MoveToList1), typeof(Commands), CreateKeyGesture(Key.D1, ModifierKeys.Control), CreateKeyGesture(Key.NumPad1, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList2 = CreateUiCommand("Move to List 2", nameof(MoveToList2), typeof(Commands), CreateKeyGesture(Key.D2, ModifierKeys.Control), CreateKeyGesture(Key.NumPad2, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList3 = CreateUiCommand("Move to List 3", nameof(MoveToList3), typeof(Commands), CreateKeyGesture(Key.D3, ModifierKeys.Control), CreateKeyGesture(Key.NumPad3, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList4 = CreateUiCommand("Move to List 4", nameof(MoveToList4), typeof(Commands), CreateKeyGesture(Key.D4, ModifierKeys.Control), CreateKeyGesture(Key.NumPad4, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList5 = CreateUiCommand("Move to List 5", nameof(MoveToList5), typeof(Commands), CreateKeyGesture(Key.D5, ModifierKeys.Control), CreateKeyGesture(Key.NumPad5, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList6 = CreateUiCommand("Move to List 6", nameof(MoveToList6), typeof(Commands), CreateKeyGesture(Key.D6, ModifierKeys.Control), CreateKeyGesture(Key.NumPad6, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList7 = CreateUiCommand("Move to List 7", nameof(MoveToList7), typeof(Commands), CreateKeyGesture(Key.D7, ModifierKeys.Control), CreateKeyGesture(Key.NumPad7, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList8 = CreateUiCommand("Move to List 8", nameof(MoveToList8), typeof(Commands), CreateKeyGesture(Key.D8, ModifierKeys.Control), CreateKeyGesture(Key.NumPad8, ModifierKeys.Control));

    public static readonly RoutedUICommand MoveToList9 = CreateUiCommand("Move to List 9", nameof(MoveToList9), typeof(Commands), CreateKeyGesture(Key.D9, ModifierKeys.Control), CreateKeyGesture(Key.NumPad9, ModifierKeys.Control));

    /// <summary>
    /// Index equals the digit in the gesture: MoveToCommands[0] is MoveToEditor (Ctrl+0) and
    /// MoveToCommands[3] is MoveToList3 (Ctrl+3). Static fields initialise in textual order, so
    /// this array must stay after the fields it lists or it would capture nulls.
    /// </summary>
    public static readonly RoutedUICommand[] MoveToCommands = [MoveToEditor, MoveToList1, MoveToList2, MoveToList3, MoveToList4, MoveToList5, MoveToList6, MoveToList7, MoveToList8, MoveToList9];
}
