/*
 * Default page and font settings for printing: an 8.5 by 11 page, 0.75 margins on every side,
 * Times New Roman, and font sizes stepping down from 20 for sections to 10 for image labels,
 * headers and footers.
 */
using System.Windows;

namespace TorraRa.Model.Printing;

public class FormatOptions
{
	public Size PageSize { get; set; } = new(8.5, 11);
	public Thickness PageMargins { get; set; } =  new(0.75);
	public string FontName { get; set; } = "Times New Roman";
	public double SectionFontSize { get; set; } = 20;
	public double SubSectionFontSize { get; set; } = 18;
	public double RootCategoryFontSize { get; set; } = 16;
	public double HeadingFontSize { get; set; } = 14;
	public double BodyFontSize { get; set; } = 12;
	public double ImageLabelFontSize { get; set; } = 10;
	public double PageHeaderFontSize { get; set; } = 10;
	public double PageFooterFontSize { get; set; } = 10;
}
