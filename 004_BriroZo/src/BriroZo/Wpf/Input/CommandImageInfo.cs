/*
 * Pairs a normal and a disabled image for a command and stores the pairs in a lookup keyed by
 * command through the WeakKeyLookup base. The single-image constructor derives the disabled image
 * with CommandHelper.CreateDisabledImageSource. Each Set assigns a new pair through the indexer.
 */
using System.Windows.Input;
using System.Windows.Media;
using BriroZo.Core.Collections;

namespace BriroZo.Wpf.Input;

public class CommandImageInfo
{
    public CommandImageInfo(ImageSource imageSource)
        : this(imageSource, CommandHelper.CreateDisabledImageSource(imageSource)) { }

    public CommandImageInfo(ImageSource normalImage, ImageSource disabledImage)
    {
        NormalImage = normalImage;
        DisabledImage = disabledImage;
    }

    public ImageSource NormalImage { get; }
    public ImageSource DisabledImage { get; }
}

public class CommandImageLookup : WeakKeyLookup<ICommand, CommandImageInfo>
{
    public void Set(ICommand command, ImageSource imageSource)
    {
        this[command] = new(imageSource);
    }

    public void Set(ICommand command, ImageSource normalImageSource, ImageSource disabledImageSource)
    {
        this[command] = new(normalImageSource, disabledImageSource);
    }
}
