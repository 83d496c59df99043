/*
 * Exposes theme images as static properties that look up application resources by
 * ComponentResourceKey on every access. The keys are static fields produced by
 * ResourceKeyGenerator.GenerateKey from an expression naming the field itself.
 */
using System.Windows.Media;

using BriroZo.Wpf.Keys;

namespace BriroZo.Wpf.Themes;

public class Images
{
	/// <summary>
	/// TryFindResource yields null when the key is not found, so the property is then null. A
	/// resource of another type makes the cast throw InvalidCastException.
	/// </summary>
	public static ImageSource MiniAlignmentToolbar_Left => (ImageSource)Application.Current.TryFindResource(MiniAlignmentToolbar_Left_Key);

	public static ImageSource MiniAlignmentToolbar_Center => (ImageSource)Application.Current.TryFindResource(MiniAlignmentToolbar_Center_Key);

	public static ImageSource MiniAlignmentToolbar_Right => (ImageSource)Application.Current.TryFindResource(MiniAlignmentToolbar_Right_Key);

	public static ImageSource Test => (ImageSource)Application.Current.TryFindResource(TestKey);
	public static ImageSource Plus => (ImageSource)Application.Current.TryFindResource(PlusKey);
	public static ImageSource Minus => (ImageSource)Application.Current.TryFindResource(MinusKey);
	public static ImageSource X => (ImageSource)Application.Current.TryFindResource(XKey);
	public static ImageSource Gear => (ImageSource)Application.Current.TryFindResource(GearKey);

	/// <summary>
	/// Keys are created once during type initialization. Each property reads its key only when
	/// accessed, after all fields are set.
	/// </summary>
	public static ComponentResourceKey MiniAlignmentToolbar_Left_Key =
		ResourceKeyGenerator.GenerateKey(() => MiniAlignmentToolbar_Left_Key);

	public static ComponentResourceKey MiniAlignmentToolbar_Center_Key =
		ResourceKeyGenerator.GenerateKey(() => MiniAlignmentToolbar_Center_Key);

	public static ComponentResourceKey MiniAlignmentToolbar_Right_Key =
		ResourceKeyGenerator.GenerateKey(() => MiniAlignmentToolbar_Right_Key);

	public static ComponentResourceKey TestKey = ResourceKeyGenerator.GenerateKey(() => TestKey);
	public static ComponentResourceKey PlusKey = ResourceKeyGenerator.GenerateKey(() => PlusKey);
	public static ComponentResourceKey MinusKey = ResourceKeyGenerator.GenerateKey(() => MinusKey);
	public static ComponentResourceKey XKey = ResourceKeyGenerator.GenerateKey(() => XKey);
	public static ComponentResourceKey GearKey = ResourceKeyGenerator.GenerateKey(() => GearKey);
}
