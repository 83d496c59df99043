/*
 * Exposes theme image resources as static ComponentResourceKeys paired with ImageSource
 * properties. Each key comes from ResourceKeyGenerator.GenerateKey, given a lambda that names the
 * field being initialized. Each image property looks its key up in application resources every
 * time it is read.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf.Themes;

public class Images
{
    public static ComponentResourceKey MiniAlignmentToolbar_Left_Key = ResourceKeyGenerator.GenerateKey(() => MiniAlignmentToolbar_Left_Key);
    public static ComponentResourceKey MiniAlignmentToolbar_Center_Key = ResourceKeyGenerator.GenerateKey(() => MiniAlignmentToolbar_Center_Key);
    public static ComponentResourceKey MiniAlignmentToolbar_Right_Key = ResourceKeyGenerator.GenerateKey(() => MiniAlignmentToolbar_Right_Key);

    /// <summary>
    /// TryFindResource returns null when no resource has this key, so the property is null and does
    /// not throw. Nothing is cached, so a resource replaced later is picked up on the next read.
    /// </summary>
    public static ImageSource MiniAlignmentToolbar_Left => (ImageSource)Application.Current.TryFindResource(MiniAlignmentToolbar_Left_Key);

    public static ImageSource MiniAlignmentToolbar_Center => (ImageSource)Application.Current.TryFindResource(MiniAlignmentToolbar_Center_Key);

    public static ImageSource MiniAlignmentToolbar_Right => (ImageSource)Application.Current.TryFindResource(MiniAlignmentToolbar_Right_Key);

    public static ComponentResourceKey TestKey = ResourceKeyGenerator.GenerateKey(() => TestKey);
    public static ImageSource Test => (ImageSource)Application.Current.TryFindResource(TestKey);

    public static ComponentResourceKey PlusKey = ResourceKeyGenerator.GenerateKey(() => PlusKey);
    public static ImageSource Plus => (ImageSource)Application.Current.TryFindResource(PlusKey);

    public static ComponentResourceKey MinusKey = ResourceKeyGenerator.GenerateKey(() => MinusKey);
    public static ImageSource Minus => (ImageSource)Application.Current.TryFindResource(MinusKey);

    public static ComponentResourceKey XKey = ResourceKeyGenerator.GenerateKey(() => XKey);
    public static ImageSource X => (ImageSource)Application.Current.TryFindResource(XKey);

    public static ComponentResourceKey GearKey = ResourceKeyGenerator.GenerateKey(() => GearKey);
    public static ImageSource Gear => (ImageSource)Application.Current.TryFindResource(GearKey);
}
