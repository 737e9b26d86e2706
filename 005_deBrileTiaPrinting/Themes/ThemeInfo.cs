using System.Windows;

// The default styles of PrintItemsControl and PrintTextBox are in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
