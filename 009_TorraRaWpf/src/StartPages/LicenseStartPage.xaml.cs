/*
 * Lets the user activate, confirm and deactivate this machine's license from a page whose layout
 * follows the shared licensing manager's state. The constructor subscribes to the manager's
 * property changes, fills the email and key boxes from stored values, and draws the first state.
 * UpdateVisualState then picks one of three panels: awaiting a code, licensed, or unlicensed. Each
 * button handler checks its input locally and passes the async manager call through
 * RunLicensingOperation, which disables the page while the call runs and reports exceptions. The
 * handlers never switch panels themselves; that happens only when the manager raises
 * PropertyChanged.
 */
using BriroZo.Wpf;
using TorraRa.Core.Licensing;
using TorraRa.Licensing;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.StartPages
{
    /// <summary>
    /// Backstage page for activating and managing the license on this machine,
    /// all from inside the app - with online one-time-code verification.
    /// </summary>
    public partial class LicenseStartPage : DockPanel
    {
        /// <summary>
        /// The application-wide licensing manager.
        /// </summary>
        private static LicensingManager Manager => LicensingManager.Shared;

        public LicenseStartPage()
        {
            InitializeComponent();

            // Subscribing before the boxes are filled and the first refresh runs means a change
            // raised from here on also redraws the page.
            Manager.PropertyChanged += Manager_PropertyChanged;

            // A null stored value shows as an empty box rather than leaving the designer text in
            // place.
            EmailTextBox.Text = Manager.Email ?? "";
            LicenseKeyTextBox.Text = Manager.LicenseKey ?? "";
            UpdateVisualState();
        }


        private void Manager_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The manager may raise the event on a thread other than the UI thread, so the refresh
            // is marshalled onto this page's dispatcher. Invoke is synchronous, so the raising
            // thread waits until the controls are updated.
            Dispatcher.Invoke(UpdateVisualState);
        }


        private void UpdateVisualState()
        {
            StatusTextBlock.Text = Manager.StatusDisplayText;

            //  Exactly one of the three panels shows, based on where we are in the flow
            var visiblePanel =
                Manager.IsAwaitingOtp ? OtpPanel
                : Manager.IsLicensed ? LicensedPanel as UIElement
                : UnlicensedPanel;

            // The conditional above tests IsAwaitingOtp first, so a pending code hides the
            // licensed panel even when IsLicensed is also true. The UIElement cast only gives both
            // branches a common type, so these comparisons are plain reference checks.
            UnlicensedPanel.Visibility = visiblePanel == UnlicensedPanel ? Visibility.Visible : Visibility.Collapsed;
            OtpPanel.Visibility = visiblePanel == OtpPanel ? Visibility.Visible : Visibility.Collapsed;
            LicensedPanel.Visibility = visiblePanel == LicensedPanel ? Visibility.Visible : Visibility.Collapsed;

            //  The OTP panel names the email the code was sent to
            if (visiblePanel == OtpPanel)
            {
                OtpInstructionsTextBlock.Text =
                    $"We emailed a 6-digit code to {Manager.Email}. Enter it below to finish activating.";
            }

            //  The licensed panel shows the license's paid-through date, and whichever expiry
            //  warning is more urgent: the online check-in nag, or imminent deactivation
            if (visiblePanel == LicensedPanel)
            {
                // A null ValidThru clears the line instead of keeping an older date; otherwise the
                // value is shown in local time with the long date pattern.
                ValidThruTextBlock.Text = Manager.ValidThru is { } validThru
                    ? $"Valid through {validThru.ToLocalTime():D}"
                    : "";

                GraceWarningTextBlock.Visibility = Manager.IsInGracePeriod || Manager.NeedsCheckInWarning
                    ? Visibility.Visible
                    : Visibility.Collapsed;

                // When both the grace period and the check-in warning apply, the grace text wins,
                // because it is tested first.
                if (Manager.IsInGracePeriod)
                {
                    // Gives singular or plural wording: 1 gives "1 day", 3 gives "3 days", and 0
                    // gives "0 days".
                    var days = Manager.DaysRemaining == 1 ? "1 day" : $"{Manager.DaysRemaining} days";
                    GraceWarningTextBlock.Text =
                        "Your license needs to be refreshed. Please connect to the internet to update.\r\n" +
                        "(Note: If there's a payment problem, please check your email for instructions.)\r\n\r\n" +
                        $"The app will switch to demo mode in {days}.";
                }
                else if (Manager.NeedsCheckInWarning)
                {
                    var days = Manager.DaysUntilCheckInRequired == 1
                        ? "1 day"
                        : $"{Manager.DaysUntilCheckInRequired} days";
                    GraceWarningTextBlock.Text =
                        "This license needs to check in online periodically, even between renewals.\r\n\r\n" +
                        $"Please connect to the internet within {days}, or the app will switch to demo mode.";
                }
            }
        }


        private async void ActivateButton_Click(object? sender, RoutedEventArgs e)
        {
            // Trimming makes a whitespace-only entry count as empty in the check below.
            var email = EmailTextBox.Text.Trim();
            var key = LicenseKeyTextBox.Text.Trim();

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
                {
                    // Because ?? binds looser than +, this shows the server's Message when there
                    // is one, else "The server said: " followed by the Status.
                    Prompts.Error("Activation Failed", result.Message ?? "The server said: " + result.Status);
                }
            });
        }


        private async void VerifyButton_Click(object? sender, RoutedEventArgs e)
        {
            var code = CodeTextBox.Text.Trim();

            // Only the length is checked here, so any six characters are sent on to the server.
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
                    // On success only the local code entry is cleared; the panel change itself
                    // arrives through PropertyChanged.
                    OtpMessageTextBlock.Visibility = Visibility.Collapsed;
                    CodeTextBox.Text = "";
                }
                else
                {
                    ShowOtpMessage(result.Message ?? "The server said: " + result.Status);
                }
            });
        }


        private async void ResendCodeButton_Click(object? sender, RoutedEventArgs e)
        {
            await RunLicensingOperation(async () =>
            {
                var result = await Manager.ResendCodeAsync();
                // The outcome is shown in the code panel whether the resend worked or not.
                ShowOtpMessage(result.Success
                    ? "A new code is on its way to your email."
                    : result.Message ?? "The server said: " + result.Status);
            });
        }


        private void CancelOtpButton_Click(object? sender, RoutedEventArgs e)
        {
            // The hidden code panel keeps its text, so the message and code are cleared here, or
            // they would reappear on the next activation.
            Manager.CancelActivation();
            OtpMessageTextBlock.Visibility = Visibility.Collapsed;
            CodeTextBox.Text = "";
        }


        private async void DeactivateButton_Click(object? sender, RoutedEventArgs e)
        {
            // Nothing is sent unless the user answers yes.
            if (!Prompts.YesNo("Deactivate License on This Machine?",
                "Deactivating the license on this machine will allow you to use it " +
                "to activate a different machine.  This machine will revert to 'Demo Mode'.\r\n\r\n" +
                "Do you wish to continue?"))
            {
                return;
            }

            // DeactivateAsync is passed as a method group, so it must take no arguments and return
            // a Task.
            await RunLicensingOperation(Manager.DeactivateAsync);
        }


        /// <summary>
        /// Validity via System.Net.Mail's own parser.
        /// </summary>
        private static bool IsValidEmail(string email)
        {
            try
            {
                return new System.Net.Mail.MailAddress(email).Address == email;
            }
            catch
            {
                // The parser throws on malformed input; any exception here means the address is
                // not accepted.
                return false;
            }
        }


        private void ShowOtpMessage(string message)
        {
            OtpMessageTextBlock.Text = message;
            OtpMessageTextBlock.Visibility = Visibility.Visible;
        }


        private async System.Threading.Tasks.Task RunLicensingOperation(Func<System.Threading.Tasks.Task> operation)
        {
            // Disabling the page disables every child control, so no second request can start
            // while one is awaited. The finally block turns it back on even when the operation
            // throws.
            IsEnabled = false;
            try
            {
                //  LicensingManager.Shared updates this page itself on completion, via PropertyChanged
                await operation();
            }
            catch (Exception ex)
            {
                // Only thrown exceptions arrive here; failed results are reported inside each
                // operation.
                Prompts.Error("Licensing Error", ex.Message);
            }
            finally
            {
                IsEnabled = true;
            }
        }


    }
}
