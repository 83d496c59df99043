/*
 * Editor view whose data context is the proposal section passed to its constructor.
 */
namespace TorraRa.Wpf.Editors.PrintSectionEditors;

public partial class ProposalSectionEditor
{
    public ProposalSectionEditor(Model.Printing.ProposalSection proposalSection)
    {
        DataContext = proposalSection;
        InitializeComponent();
    }
}
