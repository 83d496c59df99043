/*
 * Saves the current company information automatically after edits pause: each key press or image
 * change marks the control dirty, and every dirty mark restarts a two-second countdown to a single
 * save.
 */
#region

using BriroZo.Core;
using BriroZo.Wpf;
using TorraRa.Model;
using System;
using System.Windows.Controls;

#endregion

namespace TorraRa.Wpf.Editors;

/// <summary>
/// Interaction logic for CompanyInfoEditor.xaml
/// </summary>
public partial class CompanyInfoEditor : UserControl
{
    /// <summary>
    /// The Save delegate binds to the Current instance that exists when this control is
    /// constructed.
    /// </summary>
    private DelayedActionManager SaveTimer = new(TimeSpan.FromSeconds(2), CompanyInfo.Current.Save);

    public CompanyInfoEditor()
    {
        InitializeComponent();
        AddHandler(RoutedEvents.MarkDirtyEvent,
                   new RoutedEvents.MarkDirtyEventHandler((s, e) => SaveTimer.Restart()));
        PreviewKeyDown += (s, e) => RoutedEvents.MarkDirty(this);
    }

    #region Method

    private void ImageInfoChanged(object sender, BriroZo.Wpf.Controls.ImageChooser.ImageInfoChangedEventArgs e) =>
        RoutedEvents.MarkDirty(this);

    #endregion
}
