/*
 * A Border around MainListBox that shows an AnnotatedImageCollection and edits it through routed
 * commands and file drops. Dropped jpg, jpeg, png or bmp files and the import command both pass
 * the collection to ImageImporter. Each handler reads the selection through
 * SelectedAnnotatedImages, which copies the selected AnnotatedImageVM items into a new list on
 * each access. Move-left/right map to the collection's MoveUp/MoveDown and then refocus the
 * selection. Rotate and delete change or remove the selected items in place.
 */
using BriroZo.Core;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.DragDrop;
using BriroZo.Wpf.ViewModels;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TorraRa.Wpf.Controls;

public partial class ImageStrip : Border
{
    public static readonly DependencyProperty AnnotatedImagesProperty = DependencyProperty.Register(
            nameof(AnnotatedImages), typeof(AnnotatedImageCollection), typeof(ImageStrip), new FrameworkPropertyMetadata());

    public ImageStrip()
    {
        // InitializeComponent must run first because InitializeCommands adds bindings to
        // MainListBox, which it creates.
        InitializeComponent();
        InitializeCommands();
        FileDropManager = new DragDropManager(this, [new DragDropManager.Handler(
            filePatterns: ["jpg", "jpeg", "png", "bmp"], dropHandler: HandleDroppedImages)]);
    }

    public AnnotatedImageCollection AnnotatedImages
    {
        get => (AnnotatedImageCollection)GetValue(AnnotatedImagesProperty);
        set => SetValue(AnnotatedImagesProperty, value);
    }

    /// <summary>
    /// Held in a property so the strip keeps a reference to the manager for its own lifetime;
    /// nothing else reads it.
    /// </summary>
    [InUse(nameof(FileDropManager), "Used to hold a self-managing reference")]
    private DragDropManager FileDropManager { get; }

    private void HandleDroppedImages(List<FileInfo> droppedImages)
    {
        // Focus is taken first so the strip is focused when the dropped files are imported.
        Focus();
        ImportImages(droppedImages);
    }

    public List<AnnotatedImageVM> SelectedAnnotatedImages => [.. MainListBox.SelectedItems.OfType<AnnotatedImageVM>()];

    private void InitializeCommands()
    {
        CommandBindings
            .Add(ApplicationCommands.SelectAll, SelectAll_Executed, SelectAll_CanExecute)
            .Add(Commands.ImportImages, ImportImages_Executed)
            .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
            .Add(CommonCommands.ToggleItem, ToggleItem_Executed)
            .Add(CommonCommands.EditItem, EditItem_Executed, EditItem_CanExecute);

        // These bindings sit on MainListBox, so they only handle commands routed through the list
        // box or its children.
        MainListBox.CommandBindings
            .Add(CommonCommands.MoveLeft, MoveLeft_Executed, MoveLeft_CanExecute)
            .Add(CommonCommands.MoveRight, MoveRight_Executed, MoveRight_CanExecute)
            .Add(ImageCommands.RotateLeft, RotateItems_Executed, RotateItems_CanExecute)
            .Add(ImageCommands.RotateRight, RotateItems_Executed, RotateItems_CanExecute);
    }

    private void SelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = AnnotatedImages.Count > 0;
    }

    private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        MainListBox.SelectAll();
    }

    private void ImportImages_Executed(object sender, ExecutedRoutedEventArgs e) => ImageImporter.PromptAndImport(AnnotatedImages!);

    private void MoveLeft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // Left and right map to the collection's up and down because the strip lays its items out
        // horizontally.
        e.CanExecute = AnnotatedImages.CanMoveUp(SelectedAnnotatedImages);
    }

    private void MoveLeft_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        AnnotatedImages.MoveUp(SelectedAnnotatedImages);
        // Refocusing after the move keeps keyboard focus on the moved selection.
        MainListBox.FocusSelectionIfAny();
    }

    private void MoveRight_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = AnnotatedImages.CanMoveDown(SelectedAnnotatedImages);
    }

    private void MoveRight_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        AnnotatedImages.MoveDown(SelectedAnnotatedImages);
        MainListBox.FocusSelectionIfAny();
    }

    private void ToggleItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        MainListBox.ToggleSelection();
    }

    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = SelectedAnnotatedImages.Count > 0;
    }

    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // The copied list stays fixed while items are removed from AnnotatedImages, so the loop is
        // not iterating the live selection. Cancelling either prompt returns before anything is
        // removed.
        var itemsToDelete = SelectedAnnotatedImages;
        if (itemsToDelete.Count == 1 ? !Prompts.Delete("Image", "Image") : !Prompts.DeleteMany(itemsToDelete.Count, "Images"))
        {
            return;
        }
        foreach (var item in itemsToDelete)
        {
            AnnotatedImages.Remove(item);
        }
    }

    private void EditItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // Editing is enabled only for exactly one selected image.
        e.CanExecute = SelectedAnnotatedImages.Count == 1;
    }

    private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        MainListBox.ChooseSelectedItems();
    }

    private void RotateItems_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = SelectedAnnotatedImages.Count >= 1;
    }

    private void RotateItems_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // The exact comparison means Ctrl alone resets; Ctrl with Shift or Alt rotates as usual.
        var resetOrientation = Keyboard.Modifiers == ModifierKeys.Control;
        foreach (var item in SelectedAnnotatedImages)
        {
            // One handler serves both rotate commands and tells them apart by e.Command.
            item.Rotation = resetOrientation ? Rotation.RotateNone : e.Command == ImageCommands.RotateLeft ? item.Rotation.RotateLeft() : item.Rotation.RotateRight();
        }
    }

    private void StackPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Clicks inside the panel but outside any item move focus to the selected item.
        if ((e.OriginalSource as DependencyObject)?.FindAncestorOfType<ListBoxItem>(false, MainListBox) == null)
        {
            MainListBox.FocusSelectionIfAny();
        }
    }

    private void MainListBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Handled is set from TryRespondToKeyEvent's result, so the list box's own key handling is
        // skipped only when that returns true.
        e.Handled = CommonCommands.ToggleItem.TryRespondToKeyEvent(e, this);
    }

    private void ImportImages(IEnumerable<FileInfo> imageFiles) => ImageImporter.Import(AnnotatedImages!, imageFiles);
}
