/*
 * Collects a feedback message and posts it as form fields to a web endpoint. The constructor
 * builds an info block from the parent window's type and, when one is available, the last checked
 * registration form, which also prefills the sender address. On OK, the subject, message, a yes/no
 * choice and that info block are read on the UI thread. They are then sent from a background task
 * while a progress dialog is shown. Success sets a true dialog result, and failure shows an error
 * message instead.
 */
using de.BrileTia.Registrierung.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.NetInfoman.Controls.Dialogs
{
    /// <summary>
    /// Logique d'interaction pour FeedbackWindow.xaml
    /// </summary>
    internal partial class FeedbackWindow : MetroWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackWindow"/> class.
        /// </summary>
        public FeedbackWindow(Window parentWindow)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it writes into the absender and
            // zusatzinfo controls that it creates.
            GenerateAdditionalInfo(parentWindow);
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void GenerateAdditionalInfo(Window parentWindow)
        {
            var logtext = "Fenster:" + Environment.NewLine + "  " + parentWindow.GetType().FullName;


        logtext += Environment.NewLine + Environment.NewLine + "Registierung: " + Environment.NewLine;

            // This is null when no registration form has been checked. The block then ends with
            // "N/A", and the sender field keeps its XAML default.
            de.BrileTia.Registrierung.IRegForm form = de.BrileTia.Registrierung.Metro.Registrierung.LastCheckedRegForm;
        if (form != null)
        {
            this.absender.Text = form.EMail;

            // The keys are distinct literals, so Dictionary.Add cannot throw on a duplicate here.
            var fields = new Dictionary<string, string>();
            fields.Add("Software", form.Softwarename);
            fields.Add("Kundenummer", form.Kundennummer.ToString());
            fields.Add("Name", form.Name);
            fields.Add("Standort", form.Standort);
            fields.Add("E-Mail", form.EMail);
            fields.Add("Telefon", form.Telefon);

                // Each pair becomes an indented line, e.g. Name "A" gives "  Name: A", and the
                // lines are joined with newlines.
                logtext += string.Join(Environment.NewLine, fields.Select(p => "  " + p.Key + ": " + p.Value));
        }
            else
                logtext += "N/A";

            this.zusatzinfo.Text = logtext;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            // All control values are captured here on the UI thread, because the Task.Run lambda
            // below runs on a pool thread and cannot read the controls.
            var subject = betreff.Text;
            var message = nachricht.Text + Environment.NewLine + Environment.NewLine + "Ich möchte weitere Infos erhalten: " + (weitereInfosErhalten.IsChecked == true ? "Ja" : "Nein") + Environment.NewLine + Environment.NewLine + "========================================="   +  Environment.NewLine + zusatzinfo.Text;
            var replyto = absender.Text;

            Task.Run(async () =>
            {
                ProgressDialogController pdc = null;

                try
                {
                    // The dialog must be created on the dispatcher. Invoke hands back the inner
                    // Task, which the background thread then awaits to get the controller.
                    pdc = await this.Dispatcher.Invoke(async () => await DialogManager.ShowProgressAsync(this, Application.Current.TryFindResource("senden")?.ToString(), "...", false));

                    pdc.SetIndeterminate();

                    try
                    {
                        using (var wc = new System.Net.WebClient())
                        {
                            var nvc = new System.Collections.Specialized.NameValueCollection();
                            nvc.Add("subject", subject);
                            nvc.Add("message", message);
                            // The reply address is sent only if it matches an e-mail-shaped
                            // pattern, ignoring case. Otherwise the feedback is posted without a
                            // replyto field.
                            if (System.Text.RegularExpressions.Regex.IsMatch(replyto, @"^([\w-]+(?:\.[\w-]+)*)@((?:[\w-]+\.)*\w[\w-]{0,66})\.([a-z]{2,6}(?:\.[a-z]{2})?)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                                nvc.Add("replyto", replyto);

                            // This is a synchronous POST. It blocks only the background thread,
                            // and any network or HTTP error propagates to the outer catch.
                            wc.UploadValues("https://feedback.example/feedbackmailer.php", nvc);
                        }
                    }
                    finally
                    {
                        // Runs whether or not the upload threw, so the progress dialog is gone
                        // before the result is set or the error message appears.
                        await this.Dispatcher.Invoke(async () => await pdc.CloseAsync());
                    }

                    // DialogResult belongs to the window's thread, so it is set through the
                    // dispatcher.
                    this.Dispatcher.Invoke(() => this.DialogResult = true);
                }
                catch (Exception ex)
                {
                    // The localized format string receives the exception message as its single
                    // argument, and the window stays open so the user can retry.
                    await this.Dispatcher.Invoke(async () => await DialogManager.ShowMessageAsync(this, Application.Current.TryFindResource("fehler")?.ToString(), string.Format(Application.Current.TryFindResource("feedbackNichtGesendetFehler")?.ToString(), ex.Message)));
                }
            });

        }

        private void textInputs_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both fields need non-whitespace text. For example, subject "Hi" with message "   "
            // leaves OK disabled.
            ok.IsEnabled = !string.IsNullOrWhiteSpace(betreff.Text) && !string.IsNullOrWhiteSpace(nachricht.Text);
        }
    }
}
