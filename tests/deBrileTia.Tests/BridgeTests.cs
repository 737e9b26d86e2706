using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace deBrileTia.Tests
{
    /// <summary>The bridge's entry points as the native host calls them.</summary>
    public unsafe class BridgeTests : IDisposable
    {
        private readonly System.Collections.Generic.List<IntPtr> strings = new System.Collections.Generic.List<IntPtr>();

        private sbyte* Native(string text)
        {
            var pointer = Marshal.StringToHGlobalAnsi(text);
            strings.Add(pointer);
            return (sbyte*)pointer;
        }

        public void Dispose()
        {
            strings.ForEach(Marshal.FreeHGlobal);
        }

        private string GetString(int* ini, string group, string prop)
        {
            var buffer = stackalloc sbyte[64];
            buffer[0] = (sbyte)'?';
            buffer[1] = 0;
            Assert.Equal(1, NetInfomanBridge.FastINI_GetValue(ini, Native(group), Native(prop), buffer, 64));
            return new string(buffer);
        }

        [Fact]
        public void FastIniReadsSetsAndWrites()
        {
            var file = Path.Combine(TestUtil.NewTempDir(), "test.ini");
            File.WriteAllText(file, "; comment\n[Allgemein]\nName = Beispiel\nAnzahl=3\nFaktor=" + 2.5.ToString() + "\n[Andere]\nName=Zweite\n");
            int* ini;
            Assert.Equal(1, NetInfomanBridge.FastINI_CreateAndRead(Native(file), &ini));

            Assert.Equal("Beispiel", GetString(ini, "Allgemein", "Name"));
            Assert.Equal("Zweite", GetString(ini, "Andere", "Name"));
            Assert.Equal("?", GetString(ini, "Allgemein", "Fehlt"));
            // A value longer than the buffer is cut to fit.
            var small = stackalloc sbyte[4];
            Assert.Equal(1, NetInfomanBridge.FastINI_GetValue(ini, Native("Allgemein"), Native("Name"), small, 4));
            Assert.Equal("Bei", new string(small));
            int count;
            double factor;
            Assert.Equal(1, NetInfomanBridge.FastINI_GetValueInt(ini, Native("Allgemein"), Native("Anzahl"), &count));
            Assert.Equal(1, NetInfomanBridge.FastINI_GetValueDouble(ini, Native("Allgemein"), Native("Faktor"), &factor));
            Assert.Equal(3, count);
            Assert.Equal(2.5, factor);
            Assert.Equal(0, NetInfomanBridge.FastINI_GetValueInt(ini, Native("Allgemein"), Native("Name"), &count));

            // Auto-save writes the one changed key to disk and nothing of the unsaved memory.
            NetInfomanBridge.FastINI_SetValue(ini, Native("Neu"), Native("Wert"), Native("nur im Speicher"));
            var before = File.ReadAllText(file);
            Assert.Equal(1, NetInfomanBridge.FastINI_SetValueIntAutoSave(ini, Native("Allgemein"), Native("Anzahl"), 3));
            Assert.Equal(before, File.ReadAllText(file));
            Assert.Equal(1, NetInfomanBridge.FastINI_SetValueIntAutoSave(ini, Native("Allgemein"), Native("Anzahl"), 7));
            Assert.Equal(1, NetInfomanBridge.FastINI_SetValueAutoSave(ini, Native("Andere"), Native("Neu"), Native("x")));
            Assert.Equal(before.Replace("Anzahl=3", "Anzahl=7").Replace("Name=Zweite\n", "Name=Zweite\nNeu=x\n"), File.ReadAllText(file));

            NetInfomanBridge.FastINI_SetValueDouble(ini, Native("Allgemein"), Native("Faktor"), 4.25);
            Assert.Equal(1, NetInfomanBridge.FastINI_Write(ini));
            NetInfomanBridge.FastINI_Dispose(&ini);
            NetInfomanBridge.FastINI_Dispose(&ini);
            Assert.True(ini == null);

            Assert.Equal(1, NetInfomanBridge.FastINI_CreateAndRead(Native(file), &ini));
            Assert.Equal("nur im Speicher", GetString(ini, "Neu", "Wert"));
            Assert.Equal("7", GetString(ini, "Allgemein", "Anzahl"));
            NetInfomanBridge.FastINI_GetValueDouble(ini, Native("Allgemein"), Native("Faktor"), &factor);
            Assert.Equal(4.25, factor);
            NetInfomanBridge.FastINI_Dispose(&ini);
        }

        [Fact]
        public void FastIniLastError()
        {
            var missing = Path.Combine(TestUtil.NewTempDir(), "missing.ini");
            var buffer = stackalloc sbyte[4096];
            int* ini;
            Assert.Equal(0, NetInfomanBridge.FastINI_CreateAndRead(Native(missing), &ini));
            Assert.Equal(1, NetInfomanBridge.FastINI_GetLastException(ini, buffer, 4096, 0));
            Assert.Contains("missing.ini", new string(buffer));
            Assert.DoesNotContain(" at ", new string(buffer));
            Assert.Equal(0, NetInfomanBridge.FastINI_GetLastException(ini, buffer, 4096, 1));

            Assert.Equal(0, NetInfomanBridge.FastINI_Read(ini));
            Assert.Equal(1, NetInfomanBridge.FastINI_GetLastException(ini, buffer, 4096, 1));
            Assert.Contains(" at ", new string(buffer));
            NetInfomanBridge.FastINI_Dispose(&ini);
        }

        [Fact]
        public void EditorEntryPointsReachNetInfoman()
        {
            NetInfomanBridge.KundenEditor_Show((HWND__*)0x10, 7);
            NetInfomanBridge.MerkmalEditor_Show(null, 8, 2);
            Assert.Equal(1, NetInfomanBridge.KundenEditor_IsOpen());
            Assert.Equal(1, NetInfomanBridge.MerkmalEditor_IsOpen(2));
            NetInfomanBridge.NetInfoman_Shutdown();
            Assert.Equal(0, NetInfomanBridge.KundenEditor_IsOpen());
        }
    }
}
