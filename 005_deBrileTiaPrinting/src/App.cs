/*
 * WPF application class whose constructor only calls the base Application constructor.
 */
using System.Windows;

namespace de.BrileTia.Printing
{
    class App : Application
    {
        public App() : base()
        {
        }
    }
}
