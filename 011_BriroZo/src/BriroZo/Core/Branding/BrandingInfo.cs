namespace BriroZo.Core.Branding;

/// <summary>
/// Plain settable data with no validation; unset strings are null.
/// </summary>
public class BrandingInfo
{
    public string CompanyName { get; set; }
    public string ProductName { get; set; }
    public string Description { get; set; }
    public string CopyrightNotice { get; set; }
}
