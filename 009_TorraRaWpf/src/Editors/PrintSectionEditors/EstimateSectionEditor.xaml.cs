/*
 * Editor panel bound to an estimate print section, with a button that restores the section's
 * default disclaimer.
 */
using TorraRa.Model.Printing;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Editors.PrintSectionEditors
{
	public partial class EstimateSectionEditor : DockPanel
	{
		public EstimateSectionEditor(EstimateSection estimateSection)
		{
			// The DataContext is set before InitializeComponent, so the bindings it creates
			// already see the section.
			DataContext = estimateSection;
			EstimateSection = estimateSection;
			InitializeComponent();
		}

		public EstimateSection EstimateSection { get; }

		private void ResetDisclaimer_Click(object sender, RoutedEventArgs e)
		{
			EstimateSection.Disclaimer = EstimateSection.DefaultDisclaimer;
		}
	}
}
