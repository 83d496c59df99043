/*
 * Two library layouts: a single template or multiple templates.
 */
namespace TorraRa.Model;

public enum LibraryFormat
{
    SingleTemplate,
    MultiTemplate
}
