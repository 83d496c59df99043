/*
 * Computes the usable page width and height by subtracting the margins. For example, a 210 mm
 * width with 20 mm margins on each side gives 170 mm.
 */
using MigraDoc.DocumentObjectModel;

public static class PageSetupExtensions
{
    public static Unit GetContentAreaWidth(this PageSetup pageSetup)
    {
        return pageSetup.PageWidth - pageSetup.LeftMargin - pageSetup.RightMargin;
    }

    public static Unit GetContentAreaHeight(this PageSetup pageSetup)
    {
        return pageSetup.PageHeight - pageSetup.TopMargin - pageSetup.BottomMargin;
    }
}
