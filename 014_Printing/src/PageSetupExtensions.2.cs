/*
 * Measures the page area inside the margins; for example, a 210 mm wide page with 20 mm side
 * margins leaves 170 mm.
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
