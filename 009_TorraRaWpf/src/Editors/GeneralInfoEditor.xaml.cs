/*
 * Edits a GeneralInfo by setting it as the data context its XAML bindings read.
 */
using System.Windows;
using System.Windows.Controls;
using TorraRa.Model;

namespace TorraRa.Wpf.Editors;

public partial class GeneralInfoEditor : UserControl
{
    public GeneralInfoEditor(GeneralInfo generalInfo)
    {
        InitializeComponent();

        DataContext = generalInfo;
    }
}
