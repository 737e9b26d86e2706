using System.Windows;

namespace de.BrileTia.Core.WPF
{
    /// <summary>Asks for one line of text; ShowDialog returns true on OK.</summary>
    public partial class TextEingabe : Window
    {
        public TextEingabe()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return eingabe.Text; }
            set { eingabe.Text = value; }
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
