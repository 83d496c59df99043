namespace TorraRa.Model.Interfaces;

/// <summary>
/// Defines a contract for objects that support the presence of images.
/// </summary>
public interface ISupportsImages
{
	/// <summary>
	/// Gets a value indicating whether images are present.
	/// </summary>
	bool HasImages { get; }
}
