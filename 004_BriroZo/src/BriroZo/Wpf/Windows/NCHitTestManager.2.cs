/*
 * Hooks a WPF window's message procedure. After default handling of WM_NCHITTEST, it replaces the
 * returned hit-test code with the one in Mappings, if there is one. Lookup happens only while
 * Enabled is true; codes without a mapping pass through unchanged.
 */
using BriroZo.Core;
using BriroZo.Win32;
using System.Windows;
using HT = BriroZo.Win32.Constants.HT;
using WM = BriroZo.Win32.Constants.WM;
using Message = System.Windows.Forms.Message;

namespace BriroZo.Wpf.Windows;

#nullable enable

public class NCHitTestManager : WPFNativeWindow
{
	public enum ResizeMode
	{
		None			= 0,
		HorizontalOnly	= 1,
		VerticalOnly	= 2,
		All				= 3,
	}


	public	Dictionary<HT, HT>
	Mappings { get; } = new Dictionary<HT, HT>();

	public	bool
	Enabled	{ get; set; } = true;


	public NCHitTestManager(Window window, IEnumerable<(HT from, HT to)> mappings)
	:
	this(window, mappings.ToArray())
	{
	}

	public NCHitTestManager(Window window, params (HT from, HT to)[] mappings)
		:
		base(window)
	{
		// If the same source code appears more than once, the later mapping overwrites the earlier
		// one.
		mappings.ForEach(mapping => Mappings[mapping.from] = mapping.to);
	}


	protected override void
	WndProc(ref Message m)
	{
		// Default processing has to run first, so that m.Result holds the hit-test code that is
		// looked up below.
		base.WndProc(ref m);

		var
		ht = (HT)m.Result;

		if (m.Msg == WM.NCHITTEST)
		{
			if (Enabled && Mappings.TryGetValue(ht, out var to))
				m.Result = (nint)to;
		}

		else
		if (m.Msg == 0x0046) // WM_WINDOWPOSCHANGING
		{
		}
	}

	void ResetMapping(HT ht) => Mappings[ht] = default;
}
