namespace BriroZo.Core.Branding
{
	/// <summary>
	/// Branding values read from the BrandingInfo.json resource; a null property leaves the current
	/// value in place.
	/// </summary>
	public class BrandingInfo
	{
		public string CompanyName { get; set; }
		public string ProductName { get; set; }
		public string Description { get; set; }
		public string CopyrightNotice { get; set; }
	}
}
