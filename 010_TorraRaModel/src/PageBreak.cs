/*
 * Where a page break falls around an element: none, before, after, or both.
 */
namespace TorraRa.Model;

public enum PageBreak
{
    None,
    Before,
    After,
    BeforeAndAfter
}
