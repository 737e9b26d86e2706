namespace de.BrileTia.Registrierung.Metro {
    /// <summary>
    /// App
    /// </summary>
    internal class App : global::System.Windows.Application {
    }
}
