/*
 * Drives the license start page from the shared LicensingManager. The constructor fills the email
 * and key boxes and subscribes to the manager's property changes. Every change reruns
 * UpdateVisualState, which shows exactly one of three panels. The button handlers check input
 * locally, then hand the server call to RunLicensingOperation, which disables the page, reports
 * exceptions and re-enables it. Panel switching follows the manager's change notifications; the
 * handlers only show messages and clear the code box.
 */
using BriroZo.Core.Settings;
using BriroZo.Wpf;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TorraRa.Core.Licensing;
using TorraRa.Licensing;

namespace TorraRa.Wpf.StartPages;

public partial class LicenseStartPage : DockPanel
{
    /// <summary>
    /// Every read goes through LicensingManager.Shared, so the page keeps no licensing state of its
    /// own.
    /// </summary>
    private static LicensingManager Manager => LicensingManager.Shared;

    public LicenseStartPage()
    {
        InitializeComponent();
        Manager.PropertyChanged += Manager_PropertyChanged;
        EmailTextBox.Text = Manager.Email ?? "";
        LicenseKeyTextBox.Text = Manager.LicenseKey ?? "";
        UpdateVisualState();
    }

    /// <summary>
    /// Dispatcher.Invoke runs the refresh on this page's UI thread and waits for it, so a change
    /// raised from any thread can update the controls.
    /// </summary>
    private void Manager_PropertyChanged(object? sender, PropertyChangedEventArgs e) => Dispatcher.Invoke(UpdateVisualState);

    private void UpdateVisualState()
    {
        StatusTextBlock.Text = Manager.StatusDisplayText;

        // The code panel wins over the licensed one: if IsAwaitingOtp and IsLicensed are both
        // true, the code panel shows. The unlicensed panel appears only when neither holds.
        UIElement visible =
            Manager.IsAwaitingOtp ? OtpPanel :
            Manager.IsLicensed    ? LicensedPanel :
                                    UnlicensedPanel;

        UnlicensedPanel.Visibility = (visible == UnlicensedPanel) ? Visibility.Visible : Visibility.Collapsed;
        OtpPanel.Visibility        = (visible == OtpPanel)        ? Visibility.Visible : Visibility.Collapsed;
        LicensedPanel.Visibility   = (visible == LicensedPanel)   ? Visibility.Visible : Visibility.Collapsed;

        if (visible == OtpPanel)
            OtpInstructionsTextBlock.Text = $"We emailed a 6-digit code to {Manager.Email}. Enter it below to finish activating.";

        if (visible == LicensedPanel)
        {
            ValidThruTextBlock.Text = Manager.ValidThru is { } t
                ? $"Valid through {t.ToLocalTime():D}"
                : "";
            // When both flags are set, the grace-period text takes priority over the check-in
            // text.
            GraceWarningTextBlock.Visibility = (Manager.IsInGracePeriod || Manager.NeedsCheckInWarning) ? Visibility.Visible : Visibility.Collapsed;

            if (Manager.IsInGracePeriod)
            {
                // A DaysRemaining of 1 gives "1 day", 3 gives "3 days", and 0 gives "0 days".
                string days = (Manager.DaysRemaining == 1) ? "1 day" : $"{Manager.DaysRemaining} days";
                GraceWarningTextBlock.Text = "Your license needs to be refreshed. Please connect to the internet to update.\r\n" +
                    "(Note: If there's a payment problem, please check your email for instructions.)\r\n\r\n" +
                    $"The app will switch to demo mode in {days}.";
            }
            else if (Manager.NeedsCheckInWarning)
            {
                string days = (Manager.DaysUntilCheckInRequired == 1) ? "1 day" : $"{Manager.DaysUntilCheckInRequired} days";
                GraceWarningTextBlock.Text = "This license needs to check in online periodically, even between renewals.\r\n\r\n" +
                    $"Please connect to the internet within {days}, or the app will switch to demo mode.";
            }
        }
    }

    private async void ActivateButton_Click(object sender, RoutedEventArgs e)
    {
        var email = EmailTextBox.Text.Trim();
        var key   = LicenseKeyTextBox.Text.Trim();
        // Both fields are trimmed first, so whitespace-only input counts as empty and is reported
        // before the email format check.
        if (email.Length == 0 || key.Length == 0)
        {
            Prompts.Message("Missing Info", "Enter both your email address and your license key.");
            return;
        }
        if (!IsValidEmail(email))
        {
            Prompts.Message("Invalid Email", "Enter a valid email address — the activation code is sent there.");
            return;
        }

        await RunLicensingOperation(async () =>
        {
            var result = await Manager.ActivateAsync(key, email);
            if (!result.Success)
                Prompts.Error("Activation Failed", result.Message ?? $"The server said: {result.Status}");
        });
    }

    private async void VerifyButton_Click(object sender, RoutedEventArgs e)
    {
        var code = CodeTextBox.Text.Trim();
        // Only the trimmed length is checked before the request is sent.
        if (code.Length != 6)
        {
            ShowOtpMessage("Enter the 6-digit code from the email.");
            return;
        }

        await RunLicensingOperation(async () =>
        {
            var result = await Manager.ConfirmOtpAsync(code);
            if (result.Success)
            {
                OtpMessageTextBlock.Visibility = Visibility.Collapsed;
                CodeTextBox.Text = "";
            }
            else
            {
                ShowOtpMessage(result.Message ?? $"The server said: {result.Status}");
            }
        });
    }

    private async void ResendCodeButton_Click(object sender, RoutedEventArgs e)
    {
        await RunLicensingOperation(async () =>
        {
            var result = await Manager.ResendCodeAsync();
            ShowOtpMessage(result.Success ? "A new code is on its way to your email." : result.Message ?? $"The server said: {result.Status}");
        });
    }

    private void CancelOtpButton_Click(object sender, RoutedEventArgs e)
    {
        Manager.CancelActivation();
        OtpMessageTextBlock.Visibility = Visibility.Collapsed;
        CodeTextBox.Text = "";
    }

    private async void DeactivateButton_Click(object sender, RoutedEventArgs e)
    {
        var confirmed = Prompts.YesNo("Deactivate License on This Machine?", "Deactivating the license on this machine will allow you to use it to activate a different machine.  This machine will revert to 'Demo Mode'.\r\n\r\nDo you wish to continue?");
        // Manager.DeactivateAsync is passed as a method group, so any value its task yields is
        // discarded and only an exception reaches the user.
        if (confirmed)
            await RunLicensingOperation(Manager.DeactivateAsync);
    }

    private static bool IsValidEmail(string email)
    {
        try
        {
            // Parsing must round-trip exactly. A display-name form with an angle-bracketed address
            // parses, but its Address holds only the bracketed part, which differs from the input
            // and is rejected. A parse exception also yields false.
            return new System.Net.Mail.MailAddress(email).Address == email;
        }
        catch
        {
            return false;
        }
    }

    private void ShowOtpMessage(string message)
    {
        OtpMessageTextBlock.Text       = message;
        OtpMessageTextBlock.Visibility = Visibility.Visible;
    }

    private async Task RunLicensingOperation(Func<Task> operation)
    {
        // Disabling the page disables its child buttons too, so a second licensing request cannot
        // start while one is running.
        IsEnabled = false;
        try
        {
            await operation();
        }
        catch (Exception ex)
        {
            // The click handlers are async void, so catching here keeps an exception from escaping
            // to the dispatcher. The finally block re-enables the page on every path.
            Prompts.Error("Licensing Error", ex.Message);
        }
        finally
        {
            IsEnabled = true;
        }
    }
}
