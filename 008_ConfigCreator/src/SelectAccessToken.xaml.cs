/*
 * Dialog that fetches a user's access tokens from the sync server and returns the one picked.
 * load_Click sends the entered mail and password as URL-encoded query values, then downloads and
 * parses the JSON reply on a background task. The list is filled through the dispatcher, and the
 * load button is re-enabled whether the request succeeded or not. Select shows the dialog modally
 * and returns the Token of the selected item, or null when the dialog is cancelled.
 */
using de.BrileTia.Core.WPF;
using de.BrileTia.LSSafeGuardClient;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConfigCreator
{
    /// <summary>
    /// Interaction logic for SelectAccessToken.xaml
    /// </summary>
    public partial class SelectAccessToken : Window
    {
        public SelectAccessToken()
        {
            InitializeComponent();
        }

        public static string Select()
        {
            SelectAccessToken window = new SelectAccessToken();
            // OK is enabled only while an item is selected, so SelectedItem is set when the dialog
            // result is true.
            if (window.ShowDialog() == true)
                return ((AccessTokenItem)window.liste.SelectedItem).Token;
            return null;
        }

        private void abbrechen_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void liste_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ok.IsEnabled = (liste.SelectedItem != null);
        }

        private void load_Click(object sender, RoutedEventArgs e)
        {
            load.IsEnabled = false;
            liste.Items.Clear();
            // A placeholder item shows that loading is in progress; it has a Name but no Token and
            // is cleared once the reply arrives.
            liste.Items.Add(new AccessTokenItem() { Name = "Laden..." });

            // Both values are URL-encoded so characters such as '&' or '=' in the password cannot
            // split the query string.
            string url = string.Format("{0}?listaccestokens&mail={1}&password={2}", LSSafeGuard.SyncServerUrl,
                                                                                    HttpUtility.UrlEncode(email.Text),
                                                                                    HttpUtility.UrlEncode(passwort.Password));

            new Task(() =>
                {
                    try
                    {
                        using (WebClient client = new WebClient())
                        {
                            JObject answer = JObject.Parse(client.DownloadString(url));

                            Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // The list is cleared only after a reply was parsed; if the
                                    // download or parse throws, the placeholder stays until the
                                    // next load.
                                    liste.Items.Clear();
                                });

                            // Any status other than "ok" is shown to the user as the error text.
                            if ((string)answer["status"] == "ok")
                            {
                                // Tokens are nested under answer["tokens"]["tokens"]; each entry's
                                // "beschreibung" becomes the shown Name and "token" the returned
                                // value.
                                foreach (JObject token in answer["tokens"]["tokens"])
                                {
                                    AccessTokenItem item = new AccessTokenItem();
                                    item.Name = (string)token["beschreibung"];
                                    item.Token = (string)token["token"];

                                    Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            liste.Items.Add(item);
                                        });
                                }
                            }
                            else
                                MessageBox.Show((string)answer["status"], "Fehler!");
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Fehler!");
                    }

                    // Runs after both success and failure, so the button always comes back.
                    Application.Current.Dispatcher.Invoke(() =>
                        {
                            load.IsEnabled = true;
                        });
                }).Start();
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Return starts a load from anywhere in the window, including the password box.
            if (e.Key == Key.Return)
                load_Click(sender, null);
        }
    }

    /// <summary>
    /// List entry whose property setters raise change notifications, so bound list rows update when
    /// Name or Token changes.
    /// </summary>
    class AccessTokenItem : NotifyBase
    {
        private string _Name;
        private string _Token;

        public AccessTokenItem()
        {
        }

        public string Name { get { return _Name; } set { _Name = value; RaisePropertyChanged("Name"); } }

        public string Token { get { return _Token; } set { _Token = value; RaisePropertyChanged("Token"); } }
    }
}
