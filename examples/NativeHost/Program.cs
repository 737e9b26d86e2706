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
            if (Module1.FastINI_CreateAndRead(Native(fileName), &ini) == 0)
                return Fail(ini, "open " + fileName);

            var buffer = stackalloc sbyte[256];
            int count;
            double factor;
            if (Module1.FastINI_GetValue(ini, Native("Allgemein"), Native("Name"), buffer, 256) == 0
                || Module1.FastINI_GetValueInt(ini, Native("Allgemein"), Native("Anzahl"), &count) == 0
                || Module1.FastINI_GetValueDouble(ini, Native("Allgemein"), Native("Faktor"), &factor) == 0)
                return Fail(ini, "read");
            Console.WriteLine($"Name={new string(buffer)} Anzahl={count} Faktor={factor}");

            Console.WriteLine("auto-save Anzahl=" + (count + 1) + ": " + Module1.FastINI_SetValueIntAutoSave(ini, Native("Allgemein"), Native("Anzahl"), count + 1));
            Module1.FastINI_SetValue(ini, Native("Allgemein"), Native("Geaendert"), Native(DateTime.Now.ToString("s")));
            if (Module1.FastINI_Write(ini) == 0)
                return Fail(ini, "write");
            Module1.FastINI_Dispose(&ini);
            Module1.FastINI_Dispose(&ini);
            Console.WriteLine(File.ReadAllText(fileName));

            int* missing;
            Module1.FastINI_Create(Native(fileName + ".missing"), &missing);
            Module1.FastINI_GetLastException(missing, buffer, 256, 0);
            Console.WriteLine("last error: " + new string(buffer));
            Module1.FastINI_Dispose(&missing);

            Module1.KundenEditor_Show(null, 42);
            Console.WriteLine("KundenEditor open: " + Module1.KundenEditor_IsOpen());
            Module1.NetInfoman_Shutdown();
            return 0;
        }

        static int Fail(int* ini, string what)
        {
            var buffer = stackalloc sbyte[1024];
            Module1.FastINI_GetLastException(ini, buffer, 1024, 0);
            Console.WriteLine(what + " failed: " + new string(buffer));
            Module1.FastINI_Dispose(&ini);
            return 1;
        }
    }
}
