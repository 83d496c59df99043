/*
 * Names the Win32 numbers that window-message handling, hit testing, SetWindowPos and
 * SHGetFileInfo work with, so interop code passes typed values rather than bare integers. Each
 * enum's underlying type follows its native field: SWP is uint because WINDOWPOS.flags holds it
 * directly, and SHGFI is uint like the uFlags argument of SHGetFileInfo.
 */
namespace BriroZo.Win32.Constants;

/// <summary>Window messages (WM_*).</summary>
public enum WM : int
{
    ACTIVATE = 0x0006,
    SHOWWINDOW = 0x0018,
    WINDOWPOSCHANGING = 0x0046,
    WINDOWPOSCHANGED = 0x0047,
    NCHITTEST = 0x0084,
}

/// <summary>WM_NCHITTEST results (HT*).</summary>
public enum HT : int
{
    /// <summary>
    /// Hit-test results can be negative, which is why HT is a signed int.
    /// </summary>
    ERROR = -2,
    TRANSPARENT = -1,
    NOWHERE = 0,
    CLIENT = 1,
    CAPTION = 2,
    SYSMENU = 3,
    GROWBOX = 4,
    /// <summary>
    /// SIZE, REDUCE and ZOOM repeat the values of GROWBOX, MINBUTTON and MAXBUTTON, so a switch
    /// over HT cannot have a case for both names of one value.
    /// </summary>
    SIZE = GROWBOX,
    MENU = 5,
    HSCROLL = 6,
    VSCROLL = 7,
    MINBUTTON = 8,
    REDUCE = MINBUTTON,
    MAXBUTTON = 9,
    ZOOM = MAXBUTTON,
    LEFT = 10,
    RIGHT = 11,
    TOP = 12,
    TOPLEFT = 13,
    TOPRIGHT = 14,
    BOTTOM = 15,
    BOTTOMLEFT = 16,
    BOTTOMRIGHT = 17,
    BORDER = 18,
    OBJECT = 19,
    CLOSE = 20,
    HELP = 21,
}

/// <summary>SetWindowPos / WINDOWPOS flags (SWP_*).</summary>
[Flags]
public enum SWP : uint
{
    NOSIZE = 0x0001,
    NOMOVE = 0x0002,
    NOZORDER = 0x0004,
    NOREDRAW = 0x0008,
    NOACTIVATE = 0x0010,
    FRAMECHANGED = 0x0020,
    SHOWWINDOW = 0x0040,
    HIDEWINDOW = 0x0080,
    NOCOPYBITS = 0x0100,
    NOOWNERZORDER = 0x0200,
    NOSENDCHANGING = 0x0400,
    DEFERERASE = 0x2000,
    ASYNCWINDOWPOS = 0x4000,
}

/// <summary>WM_ACTIVATE states (WA_*).</summary>
public enum WA : int
{
    INACTIVE = 0,
    ACTIVE = 1,
    CLICKACTIVE = 2,
}

/// <summary>SHGetFileInfo flags (SHGFI_*).</summary>
[Flags]
public enum SHGFI : uint
{
    /// <summary>
    /// LargeIcon is zero, so it is what leaving out SmallIcon gives, and HasFlag(SHGFI.LargeIcon)
    /// is true for every value.
    /// </summary>
    LargeIcon = 0x000000000,
    SmallIcon = 0x000000001,
    OpenIcon = 0x000000002,
    ShellIconSize = 0x000000004,
    PIDL = 0x000000008,
    UseFileAttributes = 0x000000010,
    AddOverlays = 0x000000020,
    OverlayIndex = 0x000000040,
    Icon = 0x000000100,
    DisplayName = 0x000000200,
    TypeName = 0x000000400,
    Attributes = 0x000000800,
    IconLocation = 0x000001000,
    ExeType = 0x000002000,
    SysIconIndex = 0x000004000,
    LinkOverlay = 0x000008000,
    Selected = 0x000010000,
    AttrSpecified = 0x000020000,
}
