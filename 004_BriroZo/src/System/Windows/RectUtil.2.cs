using System.Windows;
using RectUtil = System.Windows.RectUtil;

namespace System.Windows
{
    /// <summary>
    /// Contains a set of static utility methods for working with <see cref="Rect"/>.
    /// </summary>
    public static class RectUtil
    {
        /// <summary>
        /// Centres the rect on the point: centre (10,10) and size 4x6 give X=8, Y=7.
        /// </summary>
        public static Rect Make(Point center, Size size)
        {
            return new Rect (new Point (center.X - size.Width / 2, center.Y - size.Height / 2), size);
        }

        public static Rect Make(Point center, double width, double height)
        {
            return Make (center, new Size (width, height));
        }
    }
}
