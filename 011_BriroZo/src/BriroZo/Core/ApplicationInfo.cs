using System.Reflection;

namespace BriroZo.Core;

/// <summary>
/// Names and places of the running program. The names come from the entry assembly's attributes
/// unless the program sets them (e.g. from its branding).
/// </summary>
public static class ApplicationInfo
{
	public static Assembly ExecutableAssembly { get; } = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

	public static FileInfo ExecutableFile => ExecutableAssembly.GetAssemblyFile();

	public static DirectoryInfo ExecutableFolder => ExecutableAssembly.GetContainingDirectory();

	public static string ProductName { get; set; } = ExecutableAssembly.GetProductName() ?? ExecutableAssembly.GetName().Name!;

	public static string? CompanyName { get; set; } = ExecutableAssembly.GetCompanyName();

	public static string? Description { get; set; } = ExecutableAssembly.GetDescription();

	public static string? CopyrightNotice { get; set; } = ExecutableAssembly.GetCopyrightNotice();

	/// <summary>
	/// The program's folder under the user's local application data, created when missing.
	/// </summary>
	public static DirectoryInfo UserLocalDataFolder
		=> new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create))
			.GetSubdirectory(ProductName, true);
}
