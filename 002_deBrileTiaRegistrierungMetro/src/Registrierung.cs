/*
 * Wraps the core registration class with user interface: a password prompt for resets, the
 * registration entry window, a progress window during checks, and message boxes that turn a status
 * into text. Most properties and lookups forward directly to the core class. InvokeWindow runs
 * every window either on the calling thread, when it is STA and not flagged native, or on a new
 * STA thread whose result it waits for. RegistrierungPruefenUndNotfallsRegistrieren chains the
 * pieces: it checks with progress, registers when there is no status or no local INI, shows the
 * message, and may reset and run once more with resets disabled. The native flag is per thread, so
 * RegisterCurrentThreadAsNativeThread only affects the thread that calls it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using de.BrileTia.Metro.Dialogs;
using System.Threading;
using System.Windows.Threading;
using System.Windows;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.Core;
using System.Windows.Input;
using de.BrileTia.Core.Threading;
using de.BrileTia.Core.Diagnostics;

namespace de.BrileTia.Registrierung.Metro
{
	/// <summary>
	/// UI-facing wrapper over de.BrileTia.Registrierung.Registrierung. It adds dialogs, a progress
	/// window and STA thread handling around the core calls.
	/// </summary>
	public static class Registrierung
	{
        /// <summary>
        /// This is the command-line key tested by CheckResetParameterAndReset. Callers must pass
        /// exactly this spelling.
        /// </summary>
        public const string RestRegistrationCommadLine = "resetreg";



        public static IRegForm LastCheckedRegForm
        {
            get
            {
                return de.BrileTia.Registrierung.Registrierung.LastCheckedRegForm;
            }
        }

		public static IReadOnlyCollection<string> LastModules
		{
			get
			{
				return de.BrileTia.Registrierung.Registrierung.LastModules;
			}
		}

        public static StatusResponse LastStatusRsponse
        {
            get
            {
                return de.BrileTia.Registrierung.Registrierung.LastStatusRsponse;
            }
        }

        public static string RegistrierungsServerAdresse
        {
            get
            {
                return de.BrileTia.Registrierung.Registrierung.RegistrierungsServerAdresse;
            }
        }

        /// <summary>
        /// The path comes from Net45RegForm, not from the core class like the other properties.
        /// </summary>
        public static string SaltFilePath
        {
            get { return Net45RegForm.SaltFilePath; }
        }

        public static TraceSource TraceSource
        {
            get
            {
                return de.BrileTia.Registrierung.Registrierung.TraceSource;
            }
        }

        /// <summary>
        /// It does nothing unless the key is present, and it discards the result of the password
        /// check. Callers therefore cannot tell whether a reset happened.
        /// </summary>
        public static void CheckResetParameterAndReset(IRegForm form)
        {
            if (CommandLineArgument.ContainsKey(RestRegistrationCommadLine))
            {
                CheckResetPasswordAndReset(form);
            }
        }

        public static bool CheckResetPasswordAndReset(IRegForm form)
        {
            TraceSource.Enter();

            var isOK = false;
            try
            {
                // The password loop runs through InvokeWindow so the dialogs get an STA thread. It
                // ends only on Cancel (false) or a correct password (true); a wrong password shows
                // an error and asks again.
                if (InvokeWindow(new Func<bool>(delegate ()
                {
                    while (true)
                    {
                        var res = PasswortEingabeDialog.IsLSPassword("Passwort");

                        // Klick auf Cancel
                        if (!res.HasValue)
                            return false;

                        // Richtiges Passwort
                        if (res.Value)
                            return true;

                        // Falsches Passwort - erneut
                        MetroMessageBox.Show("Kennwort nicht gültig!", "Fehler");
                    }
                })))
                {
                    // Any exception from Delete is swallowed and isOK stays false. The caller then
                    // sees the same result as a cancelled dialog.
                    try
                    {
                        form.Delete();
                        isOK = true;
                    }
                    catch (Exception)
                    {
                        // Nichts machen, da Rückgabewert bereits false
                    }
                }

                return isOK;
            }
            finally
            {
                TraceSource.ExitReturn(isOK);
            }
        }

        public static void ClearCachedSystemKey()
        {
            Net45RegForm.ClearCachedSystemKey();
        }

        public static string GetLocalApplicationDirectory(string app)
        {
            TraceSource.Enter();

            string res = null;
            try
            {
                // Passes false to GetRegform, whereas GetRegForm, Loeschen and
                // Registrieren(string) in this class pass true.
                res = de.BrileTia.Registrierung.Registrierung.GetRegform(app, false).GetSettingDirectory();
                return res;
            }
            finally
            {
                TraceSource.ExitReturn(res);
            }
        }

        public static string GetMessageTextFromStatus(StatusResponse status, IRegForm form, out bool isError)
        {
            // A null form returns before tracing starts. isError still has to be assigned here
            // because it is an out parameter.
            if (form == null)
            {
                isError = false;
                return null;
            }

            // Days left, for example MaxTageOhneInternet 30 and TageOhneInternet 12 give 18. The
            // value goes into the Soft and WebError texts and turns negative if the used days
            // exceed the maximum.
            var tageUebrig = form.MaxTageOhneInternet - form.TageOhneInternet;

            TraceSource.EnterArg(status, form);

            // A null status makes status?.Status null, which matches no case and falls to default:
            // isError true with the unknown-error text. Soft and WebError are warnings (isError
            // false). Deleted, MissingData, Expired and unknown statuses are errors.
            switch (status?.Status)
            {
                case Status.OK:
                    isError = false;
                    return null;

                case Status.Soft:
                    isError = false;
                    return StringResourceLoader.Instance.FindString("registrationNotValid", tageUebrig);

                case Status.Deleted:
                    isError = true;
                    return StringResourceLoader.Instance.FindString("registrationDeleted");

                case Status.MissingData:
                    isError = true;
                    return StringResourceLoader.Instance.FindString("registrationMissingData");

                case Status.WebError:
                    isError = false;
                    // The text gets all exception messages joined by GetAllMessages, or the
                    // literal "null" when there is no exception.
                    return StringResourceLoader.Instance.FindString("registrationWebError", status?.Exception?.GetAllMessages()  ?? "null", tageUebrig);

                case Status.Expired:
                    isError = true;
                    return StringResourceLoader.Instance.FindString("registrationExpired");

                default:
                    isError = true;
                    return StringResourceLoader.Instance.FindString("registrationUnknownError");
            }
        }

        public static IRegForm GetRegForm(string application)
        {
            return de.BrileTia.Registrierung.Registrierung.GetRegform(application, true);
        }

        public static bool Loeschen(string app)
        {
            return de.BrileTia.Registrierung.Registrierung.Loeschen(de.BrileTia.Registrierung.Registrierung.GetRegform(app, true));
        }

        /// <summary>
        /// Each thread has its own copy, which defaults to false. When it is true, InvokeWindow
        /// starts a new STA thread even if the caller is already STA.
        /// </summary>
        [ThreadStatic]
        private static bool currentThreadIsNativeThread = false;

        public static void RegisterCurrentThreadAsNativeThread()
        {
            currentThreadIsNativeThread = true;
        }



        /// <summary>
        /// Zeigt ein Dialogfeld um die Registrierung anzuzeigen, zu ändern oder zu überschreiben.
        /// Im Erfolgsfall wird das Status-Objekt mit den Neuen Werten zurückgegeben, ansonsten null.
        /// </summary>
        public static StatusResponse Registrieren(IRegForm form)
        {
            TraceSource.Enter();

            StatusResponse res = null;
            try
            {
                // The exception is thrown inside the try, so the finally still logs ExitReturn
                // with null before it propagates.
                if (form == null) throw new ArgumentNullException();

                res = InvokeWindow<StatusResponse>(delegate ()
                {
                    TraceSource.Enter("Registrieren_Task");

                    StatusResponse neuerStatus = null;
                    try
                    {
                        var wnd = new RegistrierungEingabe(form);
                        bool? isOK = wnd.ShowDialog();
                        // Only a dialog result of true keeps NeuerStatus. False or null (window
                        // closed) yields null and leaves form untouched.
                        neuerStatus = isOK.GetValueOrDefault() ? wnd.NeuerStatus : null;
                        if (neuerStatus != null)
                        {
                            // The copy happens before the delegate returns, so when Registrieren
                            // returns, the caller's form already holds the entered values.
                            form.CopyValuesToThis(wnd.NeueForm);
                        }
                        return neuerStatus;
                    }
                    finally
                    {
                        TraceSource.ExitReturn(neuerStatus, "Registrieren_Task");
                    }
                });
                return res;
            }
            finally
            {
                TraceSource.ExitReturn(res);
            }
        }

        public static StatusResponse Registrieren(string productName)
        {
            return Registrieren(de.BrileTia.Registrierung.Registrierung.GetRegform(productName, true));
        }

        /// <summary>
        /// Prüft die RegForm ob A) Keine lokale INI besteht, oder B) Die INI zu alt ist.
        /// Wenn eine Prüfung notwendig ist und das Internet vorhanden ist, wird diese durchgeführt 
        /// und die StatusResponse zurückgegeben.
        /// </summary>
        public static StatusResponse RegistrierungPruefen(IRegForm form)
        {
            TraceSource.Enter();

            StatusResponse isOk = null;
            try
            {
                isOk = de.BrileTia.Registrierung.Registrierung.RegistrierungPruefen(form);
                // The returned status carries the form it was checked for, so later code can reach
                // the form through the status.
                isOk.Form = form;
                return isOk;
            }
            finally
            {
                TraceSource.ExitReturn(isOk);
            }
        }

        /// <summary>
        /// Runs the check on a background thread while a modal progress window is shown, then
        /// returns the status. The status stays null until the thread replaces it, so a cancelled
        /// check returns null.
        /// </summary>
        public static StatusResponse RegistrierungPruefenMitLadebalken(IRegForm form)
        {
            TraceSource.Enter();

            StatusResponse res = null;
            try
            {
                res = InvokeWindow(delegate ()
                {
                    TraceSource.Enter("RegistrierungPruefenMitLadebalken_Task");

                    try
                    {
                        var rlw = new RegistrierungLaden();

                        TraceSource.TraceInformation("Cretated RegistrierungLaden Window");

                        StatusResponse isOk = null;

                        // The worker thread writes isOk. The window thread reads it only after
                        // ShowDialog returns, and that happens once the worker has closed the
                        // window.
                        var checkRegistrierungThread = new Thread(new ThreadStart(delegate ()
                        {
                            TraceSource.Enter("RegistrierungPruefenMitLadebalken_Task_Thread");

                            try
                            {
                                isOk = Registrierung.RegistrierungPruefen(form);
                                // Close must go through rlw's Dispatcher because the window
                                // belongs to the thread running ShowDialog. Closing it is what
                                // makes ShowDialog return.
                                rlw.Dispatcher.Invoke(new Action(delegate ()
                                {
                                    rlw.Close();
                                }));
                            }
                            catch (Exception ex)
                            {
                                TraceSource.TraceError("RegistrierungPruefenMitLadebalken_Task_Thread", ex);
                                throw;
                            }
                            finally
                            {
                                TraceSource.Exit("RegistrierungPruefenMitLadebalken_Task_Thread");
                            }
                        }))
                        {
                            // Marked as a background thread so it does not keep the process alive.
                            IsBackground = true,
                            Name = "Registrierung"
                        };

                        TraceSource.TraceInformation("Thread initialized");

                        // The thread starts in Loaded rather than before ShowDialog. This way the
                        // window exists and has a running dispatcher before the worker can call
                        // Close on it.
                        rlw.Loaded += new RoutedEventHandler((s, e) =>
                        {
                            TraceSource.Enter("RegistrierungPruefenMitLadebalken_Task_WindowLoaded");

                            try
                            {
                                checkRegistrierungThread.Start();
                                TraceSource.TraceInformation("Thread started!");
                            }
                            finally
                            {
                                TraceSource.Exit();
                            }
                        });

                        TraceSource.TraceInformation("Showing window...");
                        var isSuccessfull = rlw.ShowDialog();
                        TraceSource.TraceInformation("Window closed with result " + (isSuccessfull?.ToString() ?? "null"));

                        // Aktion wurde abgebrochen --> Thread rauskicken.
                        if (isSuccessfull == false && isOk == null)
                        {
                            checkRegistrierungThread.Abort();
                        }
                        TraceSource.TraceInformation("Finished!");

                        // Close() without a DialogResult also makes ShowDialog return false, which
                        // is why the abort also requires isOk to be null. A user cancel leaves
                        // isOk null, and null is returned.
                        return isOk;
                    }
                    catch (Exception ex)
                    {
                        TraceSource.TraceError(ex.ToString());
                        throw;
                    }
                    finally
                    {
                        TraceSource.Exit("RegistrierungPruefenMitLadebalken_Task");
                    }
                });
                return res;
            }
            finally
            {
                TraceSource.ExitReturn(res);
            }
        }

        public static StatusResponse RegistrierungPruefenUndNotfallsRegistrieren(IRegForm form, bool allowResetOverMessageBox)
        {
            TraceSource.Enter();

            StatusResponse isOk = null;
            try
            {
                isOk = RegistrierungPruefenMitLadebalken(form);

                // A cancelled check (null) is handled like a missing local INI and opens the
                // registration window. If that is cancelled too, isOk becomes null again.
                if (isOk == null || isOk.Status == Status.LokaleIniNichtErstellt)
                {
                    TraceSource.TraceInformation("LokaleIniNichtErstellt");
                    isOk = Registrieren(form);
                }
                if (allowResetOverMessageBox)
                {
                    TraceSource.TraceInformation("Reset über messagebox erlaubt");

                    // StatusToMessageBox returns true only when R was pressed while the message
                    // box was open. Only then is the password reset offered.
                    if (StatusToMessageBox(isOk, form))
                    {
                        if (allowResetOverMessageBox)
                        {
                            if (CheckResetPasswordAndReset(form))
                            {
                                CheckResetParameterAndReset(form);
                                // After a successful reset the whole flow runs again with
                                // allowResetOverMessageBox false, so it recurses at most once.
                                return RegistrierungPruefenUndNotfallsRegistrieren(form, false);
                            }
                        }
                    }
                }

                return isOk;
            }
            finally
            {
                TraceSource.ExitReturn(isOk);
            }
        }

        #region Private Methoden

        private static T InvokeWindow<T>(Func<T> code)
        {
            TraceSource.Enter();

            T res = default;
            try
            {
                // The code stays on this thread only if the thread is STA and not flagged native.
                // MTA threads and flagged threads both go to a new STA thread, which WPF windows
                // require.
                if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA && !currentThreadIsNativeThread)
                {
                    TraceSource.TraceVerbose("Current Thread is none-native STA-Thread.");
                    if (Dispatcher.CurrentDispatcher.CheckAccess())
                    {
                        TraceSource.TraceVerbose("Current Dispatcher has access to thread");
                        res = code();
                    }
                    else
                    {
                        TraceSource.TraceVerbose("Invoking though Dispatcher");
                        res = Dispatcher.CurrentDispatcher.Invoke(code);
                    }
                }
                else
                {
                    TraceSource.TraceVerbose("Creating new STA-Thread");
                    // Passes true to ExecuteInSTAThread and blocks on WaitForResult, so the caller
                    // waits until the window code has finished.
                    res = TaskHelper.ExecuteInSTAThread(code, true).WaitForResult();
                }
                return res;
            }
            finally
            {
                TraceSource.ExitReturn(res);
            }
        }

        private static bool ShowMessage(string message, MessageBoxImage icon, uint? errorCode, IRegForm form)
        {
            TraceSource.EnterArg(message, icon);

            bool res = false;

            try
            {
                InvokeWindow(delegate ()
                {
                    // Only the R key action sets res to true. The message box's own return value
                    // is discarded, so the method reports whether R was used, not which button was
                    // pressed.
                    KeyAction r = new SingleKeyAction(Key.R, 5, true, a => { res = true; });

                    // The text includes the message, error code, device id ("{null}" when
                    // missing), customer number, software name, site and system key. The form must
                    // therefore be non-null here.
                    return MetroMessageBox.Show(StringResourceLoader.Instance.FindString("registrationErrorMessageBox", message, errorCode, form.DeviceID?.ToString() ?? "{null}", form.Kundennummer, form.Softwarename, form.Standort, form.Systemschluessel),
                StringResourceLoader.Instance.FindString("registration"),
                MetroMessageBoxButton.OK,
                icon,
                keyAction: r.ToOneElementList());
                });

                return res;
            }
            finally
            {
                TraceSource.ExitReturn(res);
            }
        }

        private static bool StatusToMessageBox(StatusResponse status, IRegForm rf)
        {
            TraceSource.EnterArg(status, rf);

            var msgTitle = GetMessageTextFromStatus(status, rf, out bool isError);
            // A null text means nothing to show (OK status or null form). In that case no box
            // appears and no reset can be requested.
            if (msgTitle == null)
            {
                TraceSource.ExitReturn("Status has not nessage!");
                return false;
            }

            // Errors get the Error icon and warnings the Warning icon. The numeric status value is
            // passed as the error code, or null when status is null.
            var res = ShowMessage(msgTitle, isError ? MessageBoxImage.Error : MessageBoxImage.Warning, (uint?)status?.Status, rf);

            if (status != null && 
                status.Status == Status.OK &&
                status.Modules == null && 
                rf.LastModules == null)
            {
                MetroMessageBox.Show(StringResourceLoader.Instance.FindString("registrationNoModulesLoadedDueToFirstStart"), 
                    StringResourceLoader.Instance.FindString("registration"), 
                    MetroMessageBoxButton.OK, 
                    MessageBoxImage.Information);
            }


            TraceSource.ExitReturn(res);
            return res;
        }

        #endregion
    }
}
