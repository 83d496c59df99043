/*
 * Builds WPF routed UI commands, optionally with input gestures and images. It also makes
 * greyscale disabled images and key gestures with readable display text. Every command-creating
 * overload ends in the gesture-taking overload. The image-taking overloads then store the images
 * in the shared CommandImages lookup, keyed by the new command, so one lookup serves the whole
 * application.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BriroZo.Wpf.Input;

public static class CommandHelper
{
    public static ImageSource CreateDisabledImageSource(ImageSource imageSource)
    {
        // Only bitmaps are converted. Other image sources come back unchanged, so for them the
        // disabled image is the same as the normal one.
        if (imageSource is BitmapSource bitmapSource)
        {
            var converted = new FormatConvertedBitmap(bitmapSource, PixelFormats.Gray32Float, null, 0);

            // Freezing makes the converted image unmodifiable and lets it be read from other
            // threads.
            converted.Freeze();

            return converted;
        }

        return imageSource;
    }

    public static CommandImageLookup CommandImages { get; } = [];

    public static RoutedUICommand CreateUiCommand(
        string text,
        string commandName,
        Type ownerType
    )
    {
        // The cast is needed because a bare null would be ambiguous between the ImageSource
        // overload and the params InputGesture[] overload.
        return CreateUiCommand(text, commandName, ownerType, (InputGesture[])null);
    }

    public static RoutedUICommand CreateUiCommand(
        string text,
        string commandName,
        Type ownerType,
        ImageSource imageSource
    )
    {
        // The cast picks the overload taking one image plus gestures, rather than the one taking a
        // normal and a disabled image.
        return CreateUiCommand(text, commandName, ownerType, imageSource, (InputGesture[])null);
    }

    public static RoutedUICommand CreateUiCommand(
        string text,
        string commandName,
        Type ownerType,
        ImageSource normalImageSource,
        ImageSource disabledImageSource
    )
    {
        // This null is bound as the params array itself, so the gestures array arrives as null.
        return CreateUiCommand(text, commandName, ownerType, normalImageSource, disabledImageSource, null);
    }

    public static RoutedUICommand CreateUiCommand(
        string text,
        string commandName,
        Type ownerType,
        params InputGesture[] inputGestures
    )
    {
        // A null array and an empty array both give a command with no gestures, because the lifted
        // comparison is false on null.
        if (inputGestures?.Length > 0)
        {
            var inputGestureCollection = new InputGestureCollection(inputGestures);

            return new(text, commandName, ownerType, inputGestureCollection);
        }

        return new(text, commandName, ownerType);
    }

    public static RoutedUICommand CreateUiCommand(
        string text,
        string commandName,
        Type ownerType,
        ImageSource imageSource,
        params InputGesture[] inputGestures
    )
    {
        var command = CreateUiCommand(text, commandName, ownerType, inputGestures);

        // With only one image given, the lookup derives the disabled image as a greyscale copy.
        CommandImages.Set(command, imageSource);

        return command;
    }

    /// <summary>
    ///     Create a <see cref="RoutedUICommand"/>, with the <see cref="CommandImages"/> set
    /// </summary>
    public static RoutedUICommand CreateUiCommand(
        string text,
        string commandName,
        Type ownerType,
        ImageSource normalImageSource,
        ImageSource disabledImageSource,
        params InputGesture[] inputGestures
    )
    {
        var command = CreateUiCommand(text, commandName, ownerType, inputGestures);

        CommandImages.Set(command, normalImageSource, disabledImageSource);

        return command;
    }

    /// <summary>
    /// The display text lists modifiers in a fixed order of Ctrl, Alt, Shift, Win, then the key's
    /// enum name. For example, Key.S with Control and Shift gives "Ctrl+Shift+S".
    /// </summary>
    public static KeyGesture CreateKeyGesture(Key key, ModifierKeys modifiers = ModifierKeys.None)
    {
        if (key == Key.None)
            throw new InvalidOperationException("'key' cannot be Key.None");

        var displayParts = new List<string>();

        if (modifiers.HasFlag(ModifierKeys.Control))
            displayParts.Add("Ctrl");

        if (modifiers.HasFlag(ModifierKeys.Alt))
            displayParts.Add("Alt");

        if (modifiers.HasFlag(ModifierKeys.Shift))
            displayParts.Add("Shift");

        if (modifiers.HasFlag(ModifierKeys.Windows))
            displayParts.Add("Win");

        displayParts.Add(key.ToString());

        var displayString = string.Join("+", displayParts);

        return new(key, modifiers, displayString);
    }
}
