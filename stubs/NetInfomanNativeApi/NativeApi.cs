// Stand-in for the NetInfoman application's NativeApi (its editors, shutdown, dumper and splash
// screen), which is not part of this project and whose editors nothing here describes. It only
// keeps which editors are open, so that the bridge's entry points have something real to reach.
using System;
using System.Collections.Generic;

namespace de.BrileTia.NetInfoman.NativeApi
{
    internal static class Editors
    {
        private static readonly Dictionary<string, string> open = new Dictionary<string, string>();

        internal static void Show(string editor, IntPtr parent, uint menuID, string detail = "")
        {
            lock (open)
                open[editor] = $"parent 0x{parent.ToInt64():x}, menu {menuID}{detail}";
        }

        internal static void ShowDialog(string editor, IntPtr parent, string detail = "")
        {
            lock (open)
            {
                var wasOpen = open.ContainsKey(editor);
                open[editor] = $"dialog of parent 0x{parent.ToInt64():x}{detail}";
                if (!wasOpen)
                    open.Remove(editor);
            }
        }

        internal static bool IsOpen(string editor)
        {
            lock (open)
                return open.ContainsKey(editor);
        }

        internal static void CloseAll()
        {
            lock (open)
                open.Clear();
        }

        internal static void Dump()
        {
            lock (open)
            {
                Console.WriteLine("NetInfoman: " + open.Count + " editor(s) open");
                foreach (var editor in open)
                    Console.WriteLine("  " + editor.Key + ": " + editor.Value);
            }
        }
    }

    public static class NetInfoman
    {
        public static void Shutdown() { Editors.CloseAll(); SplashScreen.Close(); }
    }

    public static class NetInfomanDumper
    {
        public static void Dump() { Editors.Dump(); }
    }

    public static class SplashScreen
    {
        public static void Show() { }
        public static void Close() { }
        public static void SetText(string text) { }
    }

    public static class FilialadressenEditor
    {
        public static void Show(IntPtr parent, uint menuID) { Editors.Show(nameof(FilialadressenEditor), parent, menuID); }
        public static bool IsOpen() { return Editors.IsOpen(nameof(FilialadressenEditor)); }
        public static void ShowDialog(IntPtr parent) { Editors.ShowDialog(nameof(FilialadressenEditor), parent); }
    }

    public static class KundenEditor
    {
        public static void Show(IntPtr parent, uint menuID) { Editors.Show(nameof(KundenEditor), parent, menuID); }
        public static bool IsOpen() { return Editors.IsOpen(nameof(KundenEditor)); }
        public static void ShowDialog(IntPtr parent) { Editors.ShowDialog(nameof(KundenEditor), parent); }
    }

    public static class LieferantenAdressdatenEditor
    {
        public static void Show(IntPtr parent, uint menuID) { Editors.Show(nameof(LieferantenAdressdatenEditor), parent, menuID); }
        public static bool IsOpen() { return Editors.IsOpen(nameof(LieferantenAdressdatenEditor)); }
        public static void ShowDialog(IntPtr parent) { Editors.ShowDialog(nameof(LieferantenAdressdatenEditor), parent); }
    }

    public static class MengenschluesselEditor
    {
        public static void Show(IntPtr parent, uint menuID) { Editors.Show(nameof(MengenschluesselEditor), parent, menuID); }
        public static bool IsOpen() { return Editors.IsOpen(nameof(MengenschluesselEditor)); }
        public static void ShowDialog(IntPtr parent) { Editors.ShowDialog(nameof(MengenschluesselEditor), parent); }
    }

    public static class VerkauferEditor
    {
        public static void Show(IntPtr parent, uint menuID) { Editors.Show(nameof(VerkauferEditor), parent, menuID); }
        public static bool IsOpen() { return Editors.IsOpen(nameof(VerkauferEditor)); }
        public static void ShowDialog(IntPtr parent) { Editors.ShowDialog(nameof(VerkauferEditor), parent); }
    }

    /// <summary>One editor per characteristics list.</summary>
    public static class MerkmalEditor
    {
        public static void Show(IntPtr parent, uint menuID, int liste) { Editors.Show(nameof(MerkmalEditor) + " " + liste, parent, menuID); }
        public static bool IsOpen(int liste) { return Editors.IsOpen(nameof(MerkmalEditor) + " " + liste); }
        public static void ShowDialog(IntPtr parent, int liste) { Editors.ShowDialog(nameof(MerkmalEditor) + " " + liste, parent); }
    }

    public static class EinzelteilAnzeigen
    {
        public static void Show(IntPtr parent, uint menuID, int? selectedIdent) { Editors.Show(nameof(EinzelteilAnzeigen), parent, menuID, ", ident " + selectedIdent); }
        public static bool IsOpen() { return Editors.IsOpen(nameof(EinzelteilAnzeigen)); }
        public static void ShowDialog(IntPtr parent, int? selectedIdent) { Editors.ShowDialog(nameof(EinzelteilAnzeigen), parent, ", ident " + selectedIdent); }
    }
}
