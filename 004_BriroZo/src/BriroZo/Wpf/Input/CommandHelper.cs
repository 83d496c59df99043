using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BriroZo.Wpf.Input;

/// <summary>
/// Contains helper methods for dealing with <see cref="ICommand"/>.
/// </summary>
public static class CommandHelper
{
    /// <summary>
    /// Creates a disabled <see cref="ImageSource"/> from the provided non-disabled <see cref="ImageSource"
    /// />.
    /// </summary>
    /// <param name="imageSource">The image source from which to create the disabled image source.</param>
    /// <returns>The disabled image source.</returns>
    public static ImageSource CreateDisabledImageSource(ImageSource imageSource)
    {
        // Only bitmap sources can be format-converted. Other image sources, such as drawings, are
        // returned unchanged, so their disabled look matches the normal one.
        if (imageSource is BitmapSource bitmapSource)
        {
            // Converting to a grey format gives the disabled look. The null palette and zero
            // threshold are the arguments this format conversion is given.
            var formatConverter =
                new FormatConvertedBitmap(bitmapSource, PixelFormats.Gray32Float,
                    null, 0);

            // Freezing makes the converted image immutable, so it can be shared between commands
            // and used from other threads.
            formatConverter.Freeze();
            return formatConverter;
        }

        // The same instance is returned, not a copy.
        return imageSource;
    }

    /// <summary>
    /// Creates a <see cref="RoutedUICommand"/>.
    /// </summary>
    /// <param name="text">The display text for the command.</param>
    /// <param name="commandName">The unique command name.</param>
    /// <param name="ownerType">The owner type for the command.</param>
    /// <returns>The created <see cref="RoutedUICommand"/>.</returns>
    public static RoutedUICommand CreateUiCommand(string text, string commandName, Type ownerType) => CreateUiCommand(text, commandName, ownerType, (InputGesture[]?)null);

    /// <summary>
    /// Creates a <see cref="RoutedUICommand"/>.
    /// </summary>
    /// <param name="text">The display text for the command.</param>
    /// <param name="commandName">The unique command name.</param>
    /// <param name="ownerType">The owner type for the command.</param>
    /// <param name="imageSource">The image source used when the command is invoked.</param>
    /// <returns>The created <see cref="RoutedUICommand"/>.</returns>
    public static RoutedUICommand CreateUiCommand(string text, string commandName, Type ownerType, ImageSource imageSource) => CreateUiCommand(text, commandName, ownerType, imageSource, (InputGesture[]?)null);

    /// <summary>
    /// Creates a <see cref="RoutedUICommand"/>.
    /// </summary>
    /// <param name="text">The display text for the command.</param>
    /// <param name="commandName">The unique command name.</param>
    /// <param name="ownerType">The owner type for the command.</param>
    /// <param name="normalImageSource">The normal image source used when the command is invoked.</param>
    /// <param name="disabledImageSource">The image source used when the command is disabled.</param>
    /// <returns>The created <see cref="RoutedUICommand"/>.</returns>
    public static RoutedUICommand CreateUiCommand(string text, string commandName, Type ownerType, ImageSource normalImageSource, ImageSource disabledImageSource) => CreateUiCommand(text, commandName, ownerType, normalImageSource, disabledImageSource, (InputGesture[]?)null);

    /// <summary>
    /// Creates a <see cref="RoutedUICommand"/>.
    /// </summary>
    /// <param name="text">The display text for the command.</param>
    /// <param name="commandName">The unique command name.</param>
    /// <param name="ownerType">The owner type for the command.</param>
    /// <param name="inputGestures">The input gestures associated with the command.</param>
    /// <returns>The created <see cref="RoutedUICommand"/>.</returns>
    public static RoutedUICommand CreateUiCommand(string text, string commandName, Type ownerType, params InputGesture[] inputGestures)
    {
        // The shorter overloads cast null to an array, so they arrive here with a null array
        // rather than an array holding one null gesture. A null or empty array produces a command
        // with no gestures.
        if (inputGestures is { Length: > 0 })
        {
            // The gestures are copied into a new collection, so later changes to the caller's
            // array do not affect the command.
            InputGestureCollection gestures = [.. inputGestures];
            return new RoutedUICommand(text, commandName, ownerType, gestures);
        }

        return new RoutedUICommand(text, commandName, ownerType);
    }

    /// <summary>
    /// Creates a <see cref="RoutedUICommand"/>.
    /// </summary>
    /// <param name="text">The display text for the command.</param>
    /// <param name="commandName">The unique command name.</param>
    /// <param name="ownerType">The owner type for the command.</param>
    /// <param name="imageSource">The image source used when the command is invoked.</param>
    /// <param name="inputGestures">The input gestures associated with the command.</param>
    /// <returns>The created <see cref="RoutedUICommand"/>.</returns>
    public static RoutedUICommand CreateUiCommand(string text, string commandName, Type ownerType, ImageSource imageSource, params InputGesture[] inputGestures)
    {
        // The command is created first, because the image lookup is keyed by this command
        // instance.
        var ui = CreateUiCommand(text, commandName, ownerType, inputGestures);

        // Only the normal image is given, so the disabled image is derived from it by
        // CreateDisabledImageSource.
        CommandImages.Set(ui, imageSource);

        return ui;
    }

    /// <summary>
    /// Creates a <see cref="RoutedUICommand"/>.
    /// </summary>
    /// <param name="text">The display text for the command.</param>
    /// <param name="commandName">The unique command name.</param>
    /// <param name="ownerType">The owner type for the command.</param>
    /// <param name="normalImageSource">The normal image source used when the command is invoked.</param>
    /// <param name="disabledImageSource">The image source used when the command is disabled.</param>
    /// <param name="inputGestures">The input gestures associated with the command.</param>
    /// <returns>The created <see cref="RoutedUICommand"/>.</returns>
    public static RoutedUICommand CreateUiCommand(string text, string commandName, Type ownerType, ImageSource normalImageSource, ImageSource disabledImageSource, params InputGesture[] inputGestures)
    {
        var ui = CreateUiCommand(text, commandName, ownerType, inputGestures);

        // Setting images again for the same command replaces the earlier entry through the
        // indexer.
        CommandImages.Set(ui, normalImageSource, disabledImageSource);

        return ui;
    }

    /// <summary>
    /// Creates a <see cref="KeyGesture"/>.
    /// </summary>
    /// <param name="key">The key used to invoke the gesture.</param>
    /// <param name="modifiers">The modifier keys used to invoke the gesture.</param>
    /// <returns>The created <see cref="KeyGesture"/>.</returns>
    public static KeyGesture CreateKeyGesture(Key key, ModifierKeys modifiers = ModifierKeys.None)
    {
        // A gesture needs a real key. Key.None is rejected before any display text is built.
        if (key == Key.None)
        {
            throw new InvalidOperationException("'key' cannot be Key.None");
        }

        // Modifiers are always listed in the fixed order Ctrl, Alt, Shift, Win, whatever order the
        // flags were combined in.
        List<string> parts = [];

        if (modifiers.HasFlag(ModifierKeys.Control))
        {
            parts.Add("Ctrl");
        }

        if (modifiers.HasFlag(ModifierKeys.Alt))
        {
            parts.Add("Alt");
        }

        if (modifiers.HasFlag(ModifierKeys.Shift))
        {
            parts.Add("Shift");
        }

        if (modifiers.HasFlag(ModifierKeys.Windows))
        {
            parts.Add("Win");
        }

        // The key is shown by its enum name. For example, Control|Shift with Key.S displays
        // "Ctrl+Shift+S", and Key.D1 shows as "D1".
        parts.Add(key.ToString());

        var displayString = string.Join("+", parts);

        // KeyGesture's own constructor may still reject combinations it does not support, such as
        // a plain letter key with no modifier.
        return new KeyGesture(key, modifiers, displayString);
    }

    /// <summary>
    /// Gets the command image lookup.
    /// </summary>
    public static CommandImageLookup CommandImages { get; } = new();
}

/// <summary>
/// Represents normal and disabled image sources for a command.
/// </summary>
public class CommandImageInfo
{
    /// <summary>
    /// Construct a <see cref="CommandImageInfo"/>.
    /// </summary>
    /// <param name="imageSource">The normal image source.</param>
    public CommandImageInfo(ImageSource imageSource) : this(imageSource, CommandHelper.CreateDisabledImageSource(imageSource))
    {
    }

    /// <summary>
    /// Construct a <see cref="CommandImageInfo"/>.
    /// </summary>
    /// <param name="normalImage">The normal image source.</param>
    /// <param name="disabledImage">The disabled image source.</param>
    public CommandImageInfo(ImageSource normalImage, ImageSource disabledImage)
    {
        // Neither image is checked for null.
        NormalImage = normalImage;
        DisabledImage = disabledImage;
    }

    /// <summary>
    /// Gets the normal image source.
    /// </summary>
    public ImageSource NormalImage { get; }
    /// <summary>
    /// Gets the disabled image source.
    /// </summary>
    public ImageSource DisabledImage { get; }
}

/// <summary>
/// Lookup that associates <see cref="ICommand"/> with <see cref="CommandImageInfo"/>.
/// </summary>
public class CommandImageLookup : Core.Collections.WeakKeyLookup<ICommand, CommandImageInfo>
{
    /// <summary>
    /// Sets the command image source.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="imageSource">The normal image source.</param>
    public void Set(ICommand command, ImageSource imageSource)
    {
        // Assigning through the indexer overwrites any images already registered for this command.
        this[command] = new(imageSource);
    }

    /// <summary>
    /// Sets the command image source.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="normalImageSource">The normal image source.</param>
    /// <param name="disabledImageSource">The disabled image source.</param>
    public void Set(ICommand command, ImageSource normalImageSource, ImageSource disabledImageSource)
    {
        this[command] = new(normalImageSource, disabledImageSource);
    }
}
