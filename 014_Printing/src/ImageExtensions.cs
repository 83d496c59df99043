/*
 * Centers an image horizontally and returns it for chaining.
 */
using MigraDoc.DocumentObjectModel.Shapes;

public static class ImageExtensions
{
    public static Image Center(this Image image)
    {
        image.Left = ShapePosition.Center;
        return image;
    }
}
