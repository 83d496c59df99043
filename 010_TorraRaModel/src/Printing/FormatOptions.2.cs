/*
 * Holds the page size, margins, font face and per-element font sizes for printing, each a settable
 * property with a built-in default.
 */
using BriroZo.Core;
using System.Windows;

namespace TorraRa.Model.Printing;

public class FormatOptions
{
    public Size PageSize { get; set; } = new( 8.5, 11 );

    /// <summary>
    /// Thickness takes left, top, right, bottom, so the sides get 1 and the top and bottom get
    /// 0.75.
    /// </summary>
    public Thickness PageMargins { get; set; } = new( 1, 0.75, 1, 0.75 );

    public string FontName { get; set; } = "Times New Roman";

    public double SectionFontSize { get; set; } = 22;
    public double SubSectionFontSize { get; set; } = 19;
    public double RootCategoryFontSize { get; set; } = 16;
    public double HeadingFontSize { get; set; } = 14;
    public double BodyFontSize { get; set; } = 12;
    public double ImageLabelFontSize { get; set; } = 10;
    public double PageHeaderFontSize { get; set; } = 10;
    public double PageFooterFontSize { get; set; } = 10;
}
