/*
 * Hooks a WPF window's native message loop to rewrite non-client hit-test answers. After the
 * default handling computes the hit-test code for WM_NCHITTEST, a matching entry in Mappings
 * replaces it. Mappings can still be changed after construction, and Enabled turns remapping off
 * without clearing them.
 */
using System.Windows;
using System.Windows.Forms;

using BriroZo.Win32;
using BriroZo.Win32.Constants;
using BriroZo.Windows;

namespace BriroZo.Wpf.Windows;

public class NCHitTestManager : WPFNativeWindow
{
    public enum ResizeMode
    {
        None,
        HorizontalOnly,
        VerticalOnly,
        All
    }

    public Dictionary<HT, HT> Mappings { get; } = [];

    public bool Enabled { get; set; } = true;

    public NCHitTestManager(Window window, IEnumerable<(HT from, HT to)> mappings) : this(window, mappings.ToArray()) { }

    public NCHitTestManager(Window window, params (HT from, HT to)[] mappings) : base(window)
    {
        // When a source code appears more than once, the later pair overwrites the earlier one.
        foreach (var mapping in mappings)
            Mappings[mapping.from] = mapping.to;
    }

    protected override void WndProc(ref Message m)
    {
        // The base call must run first so that m.Result holds the original hit-test code used for
        // the lookup.
        base.WndProc(ref m);
        var hitTest = (HT)m.Result;

        switch (m.Msg)
        {
            case (int)WM.NCHITTEST:
            {
                // Remap the hit test if needed
                if (Enabled && Mappings.TryGetValue(hitTest, out var remapped))
                    m.Result = (nint)remapped;
                break;
            }
        }
    }

    private void SuppressHitTest(HT ht)
    {
        Mappings[ht] = HT.NOWHERE;
    }
}
