/*
 * Hosts the editor panel for a licenses, affiliations and certifications print section, exposing
 * that section both as Section and as the data context for XAML bindings.
 */
using System.Windows.Controls;

using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors;

/// <summary>
/// Interaction logic for LicensesAffiliationsCertificationsSectionEditor.xaml
/// </summary>
public partial class LicensesAffiliationsCertificationsSectionEditor : DockPanel
{
	public LicensesAffiliationsCertificationsSectionEditor(LicensesAffiliationsCertificationsSection section)
	{
		this.InitializeComponent();
		Section = section;
		DataContext = section;
	}

	public LicensesAffiliationsCertificationsSection Section { get; }
}
