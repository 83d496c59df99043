/*
 * Saves the current company info shortly after editing stops. Key presses and image changes mark
 * the editor dirty, and each dirty mark restarts a two-second delayed save.
 */
using BriroZo.Core;
using BriroZo.Wpf;
using static BriroZo.Wpf.Controls.ImageChooser;
using TorraRa.Model;
using System;
using System.Windows;

namespace TorraRa.Wpf.Editors;

public partial class CompanyInfoEditor
{
    #region Properties

    private DelayedActionManager SaveTimer { get; }

    #endregion

    #region Constructors

    public CompanyInfoEditor()
    {
        SaveTimer = new DelayedActionManager(TimeSpan.FromSeconds(2), CompanyInfo.Current.Save);

        InitializeComponent();
        // Restarting on every dirty mark pushes the save back, so a burst of typing ends in one
        // save.
        AddHandler(BriroZo.Wpf.RoutedEvents.MarkDirtyEvent, new RoutedEvents.MarkDirtyEventHandler((s, e) => SaveTimer.Restart()));
        PreviewKeyDown += (s, e) => this.MarkDirty();
    }

    #endregion

    #region Events

    private void ImageInfoChanged(object sender, ImageInfoChangedEventArgs e)
    {
        this.MarkDirty();
    }

    #endregion
}
