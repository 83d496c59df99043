#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Input;
using BriroZo.Model;
using BriroZo.Wpf.DragDrop;
using BriroZo.Wpf.Placeholders;
using BriroZo.Wpf.ViewModels;

#endregion Using Directives

namespace TorraRa.Wpf.Controls;

/// <summary>
///   Interaction logic for ImageStrip.xaml
/// </summary>
/// <inheritdoc cref="Border" />
/// <inheritdoc cref="IComponentConnector" />
public partial class ImageStrip {
    #region Public Constructors

    /// <inheritdoc />
    public ImageStrip() {
        InitializeComponent();
        InitializeCommands();
        FileDropManager = new DragDropManager(this, new DragDropManager.Handler(["jpg", "jpeg", "png", "bmp"], HandleDroppedImages));
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    ///   This is just a copy of the ItemsSource property of the ListBox, so the user can bind the
    ///   stack to a collection of AnnotatedImageVMs
    /// </summary>
    public AnnotatedImageCollection AnnotatedImages {
        get => (AnnotatedImageCollection)GetValue(AnnotatedImagesProperty);
        set => SetValue(AnnotatedImagesProperty, value);
    }

    /// <summary>
    ///   Used to hold a self-managing reference
    /// </summary>
    [InUse(nameof(FileDropManager), "Used to hold a self-managing reference")]
    private DragDropManager FileDropManager { get; }

    /// <summary>
    ///   Gets the collection of currently selected <see cref="AnnotatedImageVM" /> items.
    /// </summary>
    public List<AnnotatedImageVM> SelectedAnnotatedImages => MainListBox.SelectedItems.OfType<AnnotatedImageVM>().ToList();

    #endregion Public Properties

    #region Private Methods

    private void HandleDroppedImages(List<FileInfo> droppedImages) {
        // Focusing first lets the command bindings registered on this control respond right after
        // a drop.
        Focus();
        ImportImages(droppedImages);
    }

    /// <summary>
    ///   Restores keyboard focus to the <see cref="MainListBox" /> when a click lands on the
    ///   empty area of the horizontal stack panel (i.e. outside any item).
    /// </summary>
    /// <remarks>
    ///   Clicking on an item already gives the listbox focus naturally. This handler only fires
    ///   when the click misses all items, ensuring keyboard navigation stays with the list.
    /// </remarks>
    private void StackPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
        // A click whose source is not a DependencyObject is treated as a click on empty space.
        // Focus moves only when the click is outside every ListBoxItem of this list, so clicks on
        // items keep their normal selection handling.
        if (e.OriginalSource is not DependencyObject origSrc || origSrc.FindAncestorOfType<ListBoxItem>(userData: MainListBox) == null) {
            MainListBox.FocusSelectionIfAny();
        }
    }

    /// <summary>
    ///   Handles the <see cref="UIElement.PreviewKeyDown" /> event on <see cref="MainListBox" />
    ///   to translate <see cref="Key.Space" /> into the <see cref="CommonCommands.ToggleItem" />
    ///   command.
    /// </summary>
    private void MainListBox_PreviewKeyDown(object sender, KeyEventArgs e) {
        // Handled is true only when the key was taken as ToggleItem; any other key passes through
        // to the list unchanged.
        e.Handled = CommonCommands.ToggleItem.TryRespondToKeyEvent(e, this);
        // Prevents the default spacebar scrolling behavior during the current routing
    }

    /// <summary>
    ///   Imports one or more image files into the strip by adding them as
    ///   <see cref="AnnotatedImageVM" /> items.
    ///   Each file is loaded via <see cref="AnnotatedImageVM.FromFile(string, int)" /> with the
    ///   configured <see cref="Settings.MaxImageSize" />.
    ///   Files that fail to load are skipped and listed in a message.
    /// </summary>
    /// <param name="imageFiles">The image files to import.</param>
    private void ImportImages(IEnumerable<FileInfo> imageFiles) {
        // ToArray evaluates each load exactly once, so both the valid and the skipped lists below
        // come from the same attempt instead of reloading the files. A file that throws while
        // loading yields a null Vm rather than aborting the whole import.
        var addedItems = imageFiles
            .Select(fileInfo => (fileInfo.FullName,
                Vm: Globals.TryOrDefault(() => AnnotatedImageVM.FromFile(fileInfo.FullName, Settings.Current.MaxImageSize)))
            ).ToArray();
        // OfType drops the null entries, so only images that loaded are added, in the order the
        // files were given.
        var validItems = addedItems.Select(item => item.Vm).OfType<AnnotatedImageVM>();
        AnnotatedImages.AddMany(validItems);
        var invalidFiles = addedItems.Where(item => item.Vm is null).Select(item => item.FullName).ToArray();
        // The notice appears only when at least one file failed; with an empty input nothing is
        // added and no message is shown.
        if (invalidFiles.Length > 0) {
            Prompts.Message("Some files skipped", $"The following files were skipped:\n\n{invalidFiles.Join("\n")}");
        }
    }
    #endregion Private Methods

    #region Commands

    private void InitializeCommands() {
        CommandBindings
            .Add(ApplicationCommands.SelectAll, SelectAll_Executed, SelectAll_CanExecute)
            .Add(Commands.ImportImages, ImportImages_Executed)
            .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
            .Add(CommonCommands.ToggleItem, ToggleItem_Executed)
            .Add(CommonCommands.EditItem, EditItem_Executed, EditItem_CanExecute);
        // These bindings sit on the list rather than on the strip, so move and rotate resolve only
        // while focus is within the list.
        MainListBox.CommandBindings
            .Add(CommonCommands.MoveLeft, MoveLeft_Executed, MoveLeft_CanExecute)
            .Add(CommonCommands.MoveRight, MoveRight_Executed, MoveRight_CanExecute)
            .Add(ImageCommands.RotateLeft, RotateItems_Executed, RotateItems_CanExecute)
            .Add(ImageCommands.RotateRight, RotateItems_Executed, RotateItems_CanExecute);
    }

    private void SelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
        e.Handled = true;
        e.CanExecute = AnnotatedImages.Count > 0;
    }

    private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e) {
        e.Handled = true;
        MainListBox.SelectAll();
    }

    private void ImportImages_Executed(object sender, ExecutedRoutedEventArgs e) {
        // A null result means the user cancelled the dialog, so nothing is imported and no message
        // appears.
        var filesInfo = Prompts.OpenMultipleFiles("Select Image Files", FileFilter.AllImageFiles, checkFileExists: true);
        if (filesInfo == null) {
            return;
        }
        ImportImages(filesInfo);
    }

    private void MoveLeft_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
        e.Handled = true;
        e.CanExecute = AnnotatedImages.CanMoveUp(SelectedAnnotatedImages);
    }

    private void MoveLeft_Executed(object sender, ExecutedRoutedEventArgs e) {
        e.Handled = true;
        AnnotatedImages.MoveUp(SelectedAnnotatedImages);
        // Moving items can drop keyboard focus from the moved containers, so focus is returned to
        // the selection.
        MainListBox.FocusSelectionIfAny();
    }

    private void MoveRight_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
        e.Handled = true;
        e.CanExecute = AnnotatedImages.CanMoveDown(SelectedAnnotatedImages);
    }

    private void MoveRight_Executed(object sender, ExecutedRoutedEventArgs e) {
        e.Handled = true;
        AnnotatedImages.MoveDown(SelectedAnnotatedImages);
        MainListBox.FocusSelectionIfAny();
    }

    /// <summary>
    ///   Handles <see cref="CommonCommands.ToggleItem"/> by toggling the selection of the list
    /// </summary>
    private void ToggleItem_Executed(object sender, ExecutedRoutedEventArgs e) {
        e.Handled = true;
        MainListBox.ToggleSelection();
    }

    /// <summary>
    ///   Handles <see cref="ApplicationCommands.Delete"/> by determining whether there are any items selected
    /// </summary>
    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
        e.Handled = true;
        e.CanExecute = SelectedAnnotatedImages.Count > 0;
    }

    /// <summary>
    ///   Handles <see cref="ApplicationCommands.Delete"/> by deleting any selected items that the user
    ///   confirms (via a prompt) for deletion.
    /// </summary>
    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e) {
        e.Handled = true;
        // The selection is copied into a list before the prompt, so removing items below cannot
        // alter the collection being iterated.
        var toDelete = SelectedAnnotatedImages;
        // One selected image gets the single-item prompt; two or more get the count-based prompt.
        // CanExecute guarantees at least one.
        var confirmed = toDelete.Count == 1
            ? Prompts.Delete("Image", "Image")
            : Prompts.DeleteMany(toDelete.Count, "Images");
        if (!confirmed) {
            return;
        }
        foreach (var image in toDelete) {
            AnnotatedImages.Remove(image);
        }
    }

    private void RotateItems_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
        e.Handled = true;
        e.CanExecute = SelectedAnnotatedImages.Count >= 1;
    }

    private void RotateItems_Executed(object sender, ExecutedRoutedEventArgs e) {
        e.Handled = true;

        // Only Ctrl by itself counts; Ctrl combined with another modifier rotates instead of
        // resetting.
        var reset = Keyboard.Modifiers == ModifierKeys.Control; // Ctrl-clicking resets rotation for the selected images
        // Every selected image is rotated one step in the same direction, independently of the
        // others.
        foreach (var img in SelectedAnnotatedImages) {
            img.Rotation = reset ? global::Rotation.Zero
                : e.Command == ImageCommands.RotateLeft ? img.Rotation.RotateLeft()
                : img.Rotation.RotateRight();
        }
    }

    /// <summary>
    ///   Determines if the user can edit items in the list, which only makes sense when there is
    ///   exactly one selected item.
    /// </summary>
    private void EditItem_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
        e.Handled = true;
        // Editing is offered only for exactly one selected image, even though ChooseSelectedItems
        // works on the whole selection.
        e.CanExecute = SelectedAnnotatedImages.Count == 1;
    }

    /// <summary>
    ///   Handles <see cref="CommonCommands.EditItem"/> by choosing the selected item(s).
    /// </summary>
    ///
    /// <seealso cref="EnhancedListBox.ChooseSelectedItems"/>
    private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e) {
        e.Handled = true;
        MainListBox.ChooseSelectedItems();
    }

    #endregion Commands

#region AnnotatedImagesProperty Property
    /// <summary>
    ///   Registers a dependency property as backing store for the <see cref="AnnotatedImages" />
    ///   property.
    /// </summary>
    public static readonly DependencyProperty AnnotatedImagesProperty = DependencyProperty.Register(
        nameof(AnnotatedImages),
        typeof(AnnotatedImageCollection),
        typeof(ImageStrip),
        new FrameworkPropertyMetadata());
#endregion
}
