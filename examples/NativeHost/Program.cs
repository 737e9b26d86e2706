using System;
using System.IO;
using System.Runtime.InteropServices;

namespace NativeHost
{
    /// <summary>
    /// Does the native host's part against the bridge's entry points: native strings in, native
    /// buffers out. Usage: mono NativeHost.exe [file.ini]
    /// </summary>
    static unsafe class Program
    {
        static sbyte* Native(string text)
        {
            return (sbyte*)Marshal.StringToHGlobalAnsi(text);
        }

        static int Main(string[] args)
        {
            var fileName = Path.GetFullPath(args.Length > 0 ? args[0] : "example.ini");
            if (!File.Exists(fileName))
                File.WriteAllText(fileName, "[Allgemein]\nName=Beispiel\nAnzahl=3\nFaktor=" + 1.5.ToString() + "\n");

            int* ini;
            if (NetInfomanBridge.FastINI_CreateAndRead(Native(fileName), &ini) == 0)
                return Fail(ini, "open " + fileName);

            var buffer = stackalloc sbyte[256];
            int count;
            double factor;
            if (NetInfomanBridge.FastINI_GetValue(ini, Native("Allgemein"), Native("Name"), buffer, 256) == 0
                || NetInfomanBridge.FastINI_GetValueInt(ini, Native("Allgemein"), Native("Anzahl"), &count) == 0
                || NetInfomanBridge.FastINI_GetValueDouble(ini, Native("Allgemein"), Native("Faktor"), &factor) == 0)
                return Fail(ini, "read");
            Console.WriteLine($"Name={new string(buffer)} Anzahl={count} Faktor={factor}");

            Console.WriteLine("auto-save Anzahl=" + (count + 1) + ": " + NetInfomanBridge.FastINI_SetValueIntAutoSave(ini, Native("Allgemein"), Native("Anzahl"), count + 1));
            NetInfomanBridge.FastINI_SetValue(ini, Native("Allgemein"), Native("Geaendert"), Native(DateTime.Now.ToString("s")));
            if (NetInfomanBridge.FastINI_Write(ini) == 0)
                return Fail(ini, "write");
            NetInfomanBridge.FastINI_Dispose(&ini);
            NetInfomanBridge.FastINI_Dispose(&ini);
            Console.WriteLine(File.ReadAllText(fileName));

            int* missing;
            NetInfomanBridge.FastINI_Create(Native(fileName + ".missing"), &missing);
            NetInfomanBridge.FastINI_GetLastException(missing, buffer, 256, 0);
            Console.WriteLine("last error: " + new string(buffer));
            NetInfomanBridge.FastINI_Dispose(&missing);

            NetInfomanBridge.KundenEditor_Show(null, 42);
            Console.WriteLine("KundenEditor open: " + NetInfomanBridge.KundenEditor_IsOpen());
            NetInfomanBridge.NetInfoman_Shutdown();
            return 0;
        }

        static int Fail(int* ini, string what)
        {
            var buffer = stackalloc sbyte[1024];
            NetInfomanBridge.FastINI_GetLastException(ini, buffer, 1024, 0);
            Console.WriteLine(what + " failed: " + new string(buffer));
            NetInfomanBridge.FastINI_Dispose(&ini);
            return 1;
        }
    }
}
