/*
 * Keeps the control's selected index and the CategoryGroupingLevels value of the assigned Context
 * in step in both directions.
 */
using System.Windows.Controls;
using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// Interaction logic for CategoryGroupingLevelsCombo.xaml
/// </summary>
public partial class CategoryGroupingLevelsCombo
{
	public CategoryGroupingLevelsCombo()
	{
		InitializeComponent();
	}

	public Context? Context
	{
		get=>_context;
		set
		{
			_context=value;
			IsEnabled=_context is not null;
			SelectedIndex=_context?.CategoryGroupingLevels??-1;
		}
	}

	protected override void OnSelectionChanged(SelectionChangedEventArgs e)
	{
		base.OnSelectionChanged(e);
		// Skips write-back while no context is assigned or the selection is cleared to -1.
		if(Context is null||SelectedIndex<0) return;
		Context.CategoryGroupingLevels=SelectedIndex;
	}

	private Context? _context;
}
