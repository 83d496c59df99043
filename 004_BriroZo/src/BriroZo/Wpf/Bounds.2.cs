/*
 * A mutable rectangle stored as its four edges. It converts implicitly to and from WPF Rect and
 * from Size, and Width and Height are derived from the edges. The instance methods change the
 * value in place; the static Offset and Inflate change a by-value copy and return it, so the
 * caller's original is left as it was.
 */
using System.Windows;

namespace BriroZo.Wpf
{
	/// <summary>
	/// As a struct, every assignment copies the value. Only changes made through a variable
	/// persist.
	/// </summary>
	public struct Bounds
	{
		public double Left;
		public double Top;
		public double Right;
		public double Bottom;

		public static implicit operator Bounds(Rect rect)
		{
			return new Bounds(rect);
		}

		public static implicit operator Rect(Bounds bounds)
		{
			// Width and height come from the differences between edges. Rect rejects a negative
			// size, so an inverted Bounds throws when it is converted.
			return new Rect(bounds.Left, bounds.Top, bounds.Right - bounds.Left, bounds.Bottom - bounds.Top);
		}

		public static implicit operator Bounds(Size size)
		{
			return new Bounds(size);
		}

		public static Bounds Offset(Bounds bounds, double x, double y)
		{
			bounds.Offset(x, y);
			return bounds;
		}
		public static Bounds Inflate(Bounds bounds, double a)
		{
			bounds.Inflate(a);
			return bounds;
		}
		public static Bounds Inflate(Bounds bounds, double x, double y)
		{
			bounds.Inflate(x, y);
			return bounds;
		}

		/// <summary>
		/// The rectangle starts at the origin, (0,0).
		/// </summary>
		public Bounds(Size size)
		{
			Left = 0;
			Top = 0;
			Right = size.Width;
			Bottom = size.Height;
		}

		public Bounds(Rect rect)
		{
			Left = rect.Left;
			Top = rect.Top;
			Right = rect.Right;
			Bottom = rect.Bottom;
		}

		public Bounds(Point point, Size size)
		{
			Left = point.X;
			Top = point.Y;
			Right = point.X + size.Width;
			Bottom = point.Y + size.Height;
		}

		public Point TopLeft       {get => new Point(Left, Top);     set {Left = value.X; Top    = value.Y;}}
		public Point TopRight      {get => new Point (Right, Top);   set {Right = value.X; Top   = value.Y;}}
		public Point BottomLeft    {get => new Point(Left, Bottom);  set {Left = value.X; Bottom = value.Y;}}
		public Point BottomRight   {get => new Point(Right, Bottom); set {Right = value.X; Bottom = value.Y;}}
		/// <summary>
		/// Setting Width or Height moves Right or Bottom and keeps Left or Top fixed.
		/// </summary>
		public double Width        {get => Right-Left;               set {Right = Left + value;}}
		public double Height       {get => Bottom-Top;                set {Bottom = Top + value;}}

		public void Offset (double x, double y)
		{
			Left += x;
			Top += y;
			Right += x;
			Bottom += y;
		}

		/// <summary>
		/// Each side moves out by amount, so the width grows by 2×amount: [0,0,10,10] with
		/// Inflate(2) gives [-2,-2,12,12]. A negative amount shrinks the rectangle.
		/// </summary>
		public void Inflate(double amount)
		{
			Left   -= amount;
			Top    -= amount;
			Right  += amount;
			Bottom += amount;
		}
		public void Inflate(double x, double y)
		{
			Left   -= x;
			Top    -= y;
			Right  += x;
			Bottom += y;
		}
		public void Inflate(double left, double top, double right, double bottom)
		{
			Left   -= left;
			Top    -= top;
			Right  += right;
			Bottom += bottom;
		}
		/// <summary>
		/// The total size grows by amount, not each side, and the alignment chooses the edge that
		/// stays put. Horizontally with Left set: amount 4 gives half 2 and x 2, so Left is
		/// unchanged and Right grows by 4. With no horizontal flag, each side moves 2. Left is
		/// checked before Right, so Left wins when both are set.
		/// </summary>
		public void ExpandBy(double amount, Core.Alignment alignment = Core.Alignment.Center)
		{
			var half = amount / 2;
			var x = alignment.HasFlag(Core.Alignment.Left) ?  half : alignment.HasFlag(Core.Alignment.Right) ? -half : 0;
			var y = alignment.HasFlag(Core.Alignment.Top ) ?  half : alignment.HasFlag(Core.Alignment.Bottom) ? -half : 0;
			Left   -= half - x;
			Top    -= half - y;
			Right  += half + x;
			Bottom += half + y;
		}

		/// <summary>
		/// This works like the single-amount overload, but with a separate amount for each axis.
		/// </summary>
		public void ExpandBy(double x, double y, Core.Alignment alignment = Core.Alignment.Center)
		{
			var halfX = x / 2;
			var halfY = y / 2;
			var ax = alignment.HasFlag(Core.Alignment.Left) ?  halfX : alignment.HasFlag(Core.Alignment.Right) ? -halfX : 0;
			var ay = alignment.HasFlag(Core.Alignment.Top ) ?  halfY : alignment.HasFlag(Core.Alignment.Bottom) ? -halfY : 0;
			Left   -= halfX - ax;
			Top    -= halfY - ay;
			Right  += halfX + ax;
			Bottom += halfY + ay;
		}

		public override string ToString()
		{
			return $"[{Left},{Top},{Right},{Bottom}]";
		}
	}
}
