/*
 * Editor panel for a LicensesAffiliationsCertificationsSection; unlike the sibling editors, it
 * assigns the DataContext after InitializeComponent, and the bindings then pick it up.
 */
using System.Windows.Controls;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors.PrintSectionEditors
{
    /// <summary>
    /// Interaction logic for LicensesAffiliationsCertificationsSectionEditor.xaml
    /// </summary>
    public partial class LicensesAffiliationsCertificationsSectionEditor : DockPanel
    {
        public LicensesAffiliationsCertificationsSectionEditor(LicensesAffiliationsCertificationsSection section)
        {
            InitializeComponent();
            Section = section;
            DataContext = section;
        }

        public LicensesAffiliationsCertificationsSection Section { get; }
    }
}
