using System;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core;
using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Windows;
using TorraRa.Model;
using TorraRa.Wpf.Editors;

namespace TorraRa.Wpf.Dialogs;

/// <summary>
/// A tabbed dialog for editing the general info, field notes and estimate of a report.
/// </summary>
public static class ReportInfoDialog
{
	public enum Tab
	{
		GeneralInfo,
		FieldNotes,
		Estimate
	}

	public static bool Show(Window parentWindow, Report report, Tab initialTab = Tab.GeneralInfo, Action<ContextItem>? jumpToItem = null)
	{
		TabbedDialogWindow? dialog = null;
		ContextItem? itemToJumpTo = null;
		// The lambda reads dialog only when invoked, after it is assigned below. Choosing an item
		// records it and closes through OK, so validation still runs; the jump itself waits until
		// ShowDialog returns.
		Action<ContextItem>? jumpToItemFunction = jumpToItem is null ? null : (ContextItem contextItem) => 
		{
			itemToJumpTo = contextItem;
			DialogCommands.OK.Execute(null, dialog);
		};
		var generalInfoEditor = new GeneralInfoEditor(report.GeneralInfo);
		var notesEditor = TabbedDialogWindow.MakeTextBoxEditor(new NullableStringBinding(nameof(report.Notes)));
		var estimateEditor = new EstimateEditor(report, jumpToItemFunction);

		TabItem generalInfoTab = new()
		{
			Header = "General Info",
			Content = generalInfoEditor,
		};

		TabItem notesTab = new()
		{
			Header = "General Field Notes",
			Content = notesEditor,
		};

		TabItem estimateTab = new()
		{
			Header = "Estimate / Proposal",
			Content = estimateEditor,
		};

		// Any other value opens on General Info.
		TabItem initialTabItem = initialTab switch
		{
			Tab.FieldNotes => notesTab,
			Tab.Estimate => estimateTab,
			_ => generalInfoTab,
		};

		dialog = new TabbedDialogWindow([generalInfoTab, notesTab, estimateTab], initialTabItem)
		{
			DataContext = report,
			// Specify both the width and min width so that we don't get a dialog box with zero size, impossible to adjust
			Width = Globals.Inches(12),
			Height = Globals.Inches(8),
			MinWidth = Globals.Inches(10),
			MinHeight = Globals.Inches(4),
			Title = "Report Information",
			OkAction = (DialogWindow dialog) =>
			{
				// User might close but have invalid data in the General Info, so we must validate when someone clicks Close or OK
				report.GeneralInfo.Validate();
				dialog.DialogResult = true;
			}
		};

		// Keyed by type, so every report shares one saved window state.
		WindowStateManager.SetWindowStateKey(dialog, typeof(ReportInfoDialog));
		dialog.CancelButton.Visibility = Visibility.Collapsed;
		// A null dialog result counts as false.
		var result = (dialog.ShowDialog(parentWindow) ?? false);

		// itemToJumpTo is set only through jumpToItemFunction, which exists only when jumpToItem
		// does.
		if (itemToJumpTo is not null && jumpToItem is not null)
		{
			jumpToItem(itemToJumpTo);
		}

		return result;
	}
}
