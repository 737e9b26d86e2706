/*
 * Exposes a flat set of entry points over managed code: INI access through INIReaderWriter,
 * several editor windows, a splash screen, and shutdown and dump hooks. Each INI handle is an
 * 8-byte block from malloc that holds two GCHandle values as 32-bit ints, one targeting the
 * INIReaderWriter and one the last caught exception. A caller creates the handle with
 * FastINI_Create or FastINI_CreateAndRead, passes it to the other FastINI_ calls, and releases it
 * with FastINI_Dispose. Most INI calls return 1 on success and 0 on failure, and a caught
 * exception can then be fetched once with FastINI_GetLastException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using de.BrileTia.Core.IO;
using de.BrileTia.NetInfoman.NativeApi;

internal class NetInfomanBridge
{
	/// <summary>
	/// These msvcrt imports use the Cdecl convention: malloc and free own the handle block, memset
	/// clears its start, and strcpy_s copies text into caller buffers.
	/// </summary>
	[DllImport("msvcrt.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* malloc(uint size);

	[DllImport("msvcrt.dll", EntryPoint = "memset", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memset(void* destination, int value, uint count);

	[DllImport("msvcrt.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void free(void* block);

	[DllImport("msvcrt.dll", EntryPoint = "strcpy_s", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int strcpy_s(sbyte* destination, uint destinationSize, sbyte* source);

	/// <summary>
	/// Reads the path from the reader's base stream, so an InvalidCastException is thrown if that
	/// stream is not a FileStream; the AutoSave setters use this path to write single keys.
	/// </summary>
	internal static unsafe string GetIniFileName(tagINIFile* @file)
	{
		return ((FileStream)GetIniRootMember(@file).BaseStream).Name;
	}

	internal static unsafe int FastINI_Create(sbyte* fileName, int** filePtr)
	{
		tagINIFile* tag = (tagINIFile*)malloc(8u);
		memset(tag, 0, 4u);
		// Both handles are allocated with a null target before the reader is built, so the
		// exception slot exists even if the INIReaderWriter constructor throws, and Dispose can
		// free both handles whatever the outcome.
		tag->ini = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		tag->exception = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*filePtr = (int*)tag;
		try
		{
			// SetIniRoot is given the block itself and reads its handle from the block's first
			// 32-bit value.
			SetIniRoot(tag, new INIReaderWriter(new string(fileName)));
		}
		catch (Exception exception)
		{
			SetExceptionRoot(&tag->exception, exception);
			return 0;
		}
		return 1;
	}

	internal static unsafe int FastINI_CreateAndRead(sbyte* fileName, int** filePtr)
	{
		int result;
		// Read runs only after a successful create; on failure the result is 0 and the stored
		// exception can be read from *filePtr.
		if (FastINI_Create(fileName, filePtr) != 0)
		{
			result = FastINI_Read(*filePtr);
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void FastINI_Dispose(int** ini)
	{
		// Both the pointer to the handle and the handle itself may be null; either case returns
		// without doing anything.
		if (ini == null)
		{
			return;
		}
		tagINIFile* ptr = (tagINIFile*)(*ini);
		if (ptr == null)
		{
			return;
		}
		// Teardown order matters: the reader is disposed while its handle still resolves, both
		// targets are cleared, the handles are freed, and only then is the block released.
		IDisposable disposable = GetIniRootValue(ptr);
		if (disposable != null)
		{
			disposable.Dispose();
		}
		SetExceptionRoot(&ptr->exception, null);
		SetIniRoot(ptr, null);
		GCHandle.FromIntPtr(new IntPtr(ptr->ini)).Free();
		GCHandle.FromIntPtr(new IntPtr(ptr->exception)).Free();
		free(ptr);
		*ini = null;
	}

	internal static unsafe int FastINI_Read(int* ini)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return 0;
		}
		try
		{
			// Any exception from Read is kept in the exception slot and reported as 0.
			GetIniRootMember(ptr).Read();
		}
		catch (Exception exception)
		{
			SetExceptionRoot(&ptr->exception, exception);
			return 0;
		}
		return 1;
	}

	internal static unsafe int FastINI_GetValue(int* ini, sbyte* group, sbyte* prop, sbyte* targetOutput, int targetOutputLength)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return 0;
		}
		try
		{
			string groupName = new string(group);
			string propName = new string(prop);
			// If the looked-up string is null, ManagedStringToNativeString returns early and the
			// output buffer is left as it was.
			string value = GetIniRootMember(ptr).GetValue<string>(groupName, propName);
			ManagedStringToNativeString(value, targetOutput, targetOutputLength);
		}
		catch (Exception exception)
		{
			SetExceptionRoot(&ptr->exception, exception);
			return 0;
		}
		return 1;
	}

	internal static unsafe int FastINI_GetValueInt(int* ini, sbyte* group, sbyte* prop, int* targetOutput)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return 0;
		}
		try
		{
			INIReaderWriter iniReaderWriter = GetIniRootMember(ptr);
			string groupName = new string(group);
			string propName = new string(prop);
			*targetOutput = iniReaderWriter.GetValue<int>(groupName, propName);
		}
		catch (Exception exception)
		{
			SetExceptionRoot(&ptr->exception, exception);
			return 0;
		}
		return 1;
	}

	internal static unsafe int FastINI_GetValueDouble(int* ini, sbyte* group, sbyte* prop, double* targetOutput)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return 0;
		}
		try
		{
			INIReaderWriter iniReaderWriter = GetIniRootMember(ptr);
			string groupName = new string(group);
			string propName = new string(prop);
			*targetOutput = iniReaderWriter.GetValue<double>(groupName, propName);
		}
		catch (Exception exception)
		{
			SetExceptionRoot(&ptr->exception, exception);
			return 0;
		}
		return 1;
	}

	internal static unsafe void FastINI_SetValue(int* ini, sbyte* group, sbyte* prop, sbyte* value)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return;
		}
		// Changes only the in-memory data; nothing reaches disk until FastINI_Write is called.
		GetIniRootMember(ptr).AddSetValue(new string(group), new string(prop), new string(value));
	}

	internal static unsafe void FastINI_SetValueInt(int* ini, sbyte* group, sbyte* prop, int value)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return;
		}
		GetIniRootMember(ptr).AddSetValue(new string(group), new string(prop), value);
	}

	internal static unsafe void FastINI_SetValueDouble(int* ini, sbyte* group, sbyte* prop, double value)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return;
		}
		GetIniRootMember(ptr).AddSetValue(new string(group), new string(prop), value);
	}

	internal static unsafe int FastINI_SetValueAutoSave(int* ini, sbyte* group, sbyte* prop, sbyte* value)
	{
		string newValue = null;
		string propName = null;
		string groupName = null;
		WindowsIniFile windowsIniFile = null;
		tagINIFile* ptr = (tagINIFile*)ini;
		int result;
		if (ptr == null)
		{
			result = 0;
		}
		else
		{
			groupName = new string(group);
			propName = new string(prop);
			newValue = new string(value);
			// When the stored value already equals the new one, 1 is returned without touching
			// memory or disk.
			if (GetIniRootMember(ptr).GetValue<string>(groupName, propName) != newValue)
			{
				GetIniRootMember(ptr).AddSetValue(groupName, propName, newValue);
				// Besides the in-memory update, only this one key is written straight to the file
				// named by the reader's stream; the result reflects WriteValue.
				windowsIniFile = new WindowsIniFile(GetIniFileName(ptr));
				if (windowsIniFile.WriteValue(groupName, propName, newValue))
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
			}
			else
			{
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe int FastINI_SetValueIntAutoSave(int* ini, sbyte* group, sbyte* prop, int value)
	{
		string groupName = null;
		string propName = null;
		string valueText = null;
		WindowsIniFile windowsIniFile = null;
		tagINIFile* ptr = (tagINIFile*)ini;
		int result;
		if (ptr == null)
		{
			result = 0;
		}
		else
		{
			groupName = new string(group);
			propName = new string(prop);
			// The default value - 1 makes a missing key compare unequal, so it is always written:
			// for value 5 a missing key yields 4, 4 != 5, and the key is saved.
			if (GetIniRootMember(ptr).GetValue<int>(groupName, propName, value - 1) != value)
			{
				GetIniRootMember(ptr).AddSetValue(groupName, propName, value);
				// The file gets the culture-dependent text of the number.
				valueText = value.ToString();
				windowsIniFile = new WindowsIniFile(GetIniFileName(ptr));
				if (windowsIniFile.WriteValue(groupName, propName, valueText))
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
			}
			else
			{
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe int FastINI_SetValueDoubleAutoSave(int* ini, sbyte* group, sbyte* prop, double value)
	{
		string groupName = null;
		string propName = null;
		string valueText = null;
		WindowsIniFile windowsIniFile = null;
		tagINIFile* ptr = (tagINIFile*)ini;
		int result;
		if (ptr == null)
		{
			result = 0;
		}
		else
		{
			groupName = new string(group);
			propName = new string(prop);
			// The same default trick applies: for 2.5 a missing key yields 1.5, which differs, so
			// the key is written.
			if (GetIniRootMember(ptr).GetValue<double>(groupName, propName, value - 1.0) != value)
			{
				GetIniRootMember(ptr).AddSetValue(groupName, propName, value);
				// Formatted with the current culture, so the decimal separator in the file follows
				// that culture.
				valueText = value.ToString();
				windowsIniFile = new WindowsIniFile(GetIniFileName(ptr));
				if (windowsIniFile.WriteValue(groupName, propName, valueText))
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
			}
			else
			{
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe int FastINI_Write(int* ini)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		if (ptr == null)
		{
			return 0;
		}
		try
		{
			// Save persists every change queued by the SetValue calls; its exceptions are stored
			// and reported as 0.
			GetIniRootMember(ptr).Save();
		}
		catch (Exception exception)
		{
			SetExceptionRoot(&ptr->exception, exception);
			return 0;
		}
		return 1;
	}

	internal static unsafe int FastINI_GetLastException(int* ini, sbyte* targetOutput, int targetOutputLength, int includeStackTrace)
	{
		tagINIFile* ptr = (tagINIFile*)ini;
		int result;
		if (ptr == null)
		{
			result = 0;
		}
		else if (GetExceptionRootValue(&ptr->exception) != null)
		{
			string message;
			// Only exactly 1 selects the full ToString text with stack trace; any other value
			// gives just Message.
			if (includeStackTrace == 1)
			{
				message = GetExceptionRootMember(&ptr->exception).ToString();
			}
			else
			{
				message = GetExceptionRootMember(&ptr->exception).Message;
			}
			// Copying happens before the slot is cleared, and the slot is cleared even if the
			// buffer is null or zero-length, so each exception is reported once and a second call
			// returns 0.
			ManagedStringToNativeString(message, targetOutput, targetOutputLength);
			SetExceptionRoot(&ptr->exception, null);
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	[SecuritySafeCritical]
	internal static unsafe Exception GetExceptionRootMember(void* s)
	{
		// Treats the first 32-bit value at s as a GCHandle pointer and returns its target as
		// Exception, which is null after the slot was cleared.
		GCHandle handle = (GCHandle)(new IntPtr(*(int*)s));
		return (Exception)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Exception GetExceptionRootValue(void* s)
	{
		// Resolves the same slot in the same way as GetExceptionRootMember.
		GCHandle handle = (GCHandle)(new IntPtr(*(int*)s));
		return (Exception)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void* SetExceptionRoot(void* s, Exception t)
	{
		// Replaces the target of the handle already stored at s without allocating or freeing a
		// handle; s is returned unchanged.
		GCHandle handle = (GCHandle)(new IntPtr(*(int*)s));
		handle.Target = t;
		return s;
	}

	[SecuritySafeCritical]
	internal static unsafe INIReaderWriter GetIniRootMember(void* s)
	{
		// Resolves the handle in the first 32-bit value at s and casts its target to
		// INIReaderWriter, giving null after SetIniRoot with null.
		GCHandle handle = (GCHandle)(new IntPtr(*(int*)s));
		return (INIReaderWriter)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe INIReaderWriter GetIniRootValue(void* s)
	{
		GCHandle handle = (GCHandle)(new IntPtr(*(int*)s));
		return (INIReaderWriter)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void* SetIniRoot(void* s, INIReaderWriter t)
	{
		// Retargets the existing handle; passing null drops the reader reference while keeping the
		// handle valid until it is freed.
		GCHandle handle = (GCHandle)(new IntPtr(*(int*)s));
		handle.Target = t;
		return s;
	}

	internal static unsafe void ManagedStringToNativeString(string str, sbyte* target, int targetLen)
	{
		// A null target or string, or a zero length, returns without writing, so the caller's
		// buffer keeps its old content.
		if (target == null || str == null || targetLen == 0)
		{
			return;
		}
		// The text is converted to the ANSI code page and cut to targetLen - 1 bytes, so strcpy_s
		// always finds room for it and its terminator.
		IntPtr intPtr = Marshal.StringToHGlobalAnsi(str);
		sbyte* source = (sbyte*)intPtr.ToPointer();
		int length = 0;
		// With targetLen 5 and "Hello World" the scan stops at 4, a terminator goes at index 4,
		// and strcpy_s copies "Hell" plus the terminator, five bytes.
		while (source[length] != 0 && length < targetLen - 1)
		{
			length++;
		}
		source[length] = 0;
		strcpy_s(target, (uint)targetLen, source);
		// The ANSI copy was allocated with StringToHGlobalAnsi, so it is released with FreeHGlobal
		// after strcpy_s.
		Marshal.FreeHGlobal(intPtr);
	}

	/// <summary>
	/// Checks the first three 4-byte slots of the callbacks struct; at the first zero slot it shows
	/// one message box and stops, and it neither throws nor returns a status.
	/// </summary>
	internal static unsafe void NULLCheckNetInfomanCallbacksStruct(tagNetInfomanCallbacks* callbacks)
	{
		int index = 0;
		while (index < 3)
		{
			// Each slot is index * 4 bytes from the struct start, so index 2 checks bytes 8 to 11.
			int* slot = (int*)((nint)callbacks + (nint)index * 4);
			if (*slot != 0)
			{
				index++;
				continue;
			}
			MessageBox.Show("One ore more function pointer inside NetInfomanCallbacks structure were not set! Please set all references before calling NetInfoman_Init");
			break;
		}
	}

	internal static void NetInfoman_Shutdown()
	{
		// Delegates directly to NetInfoman.Shutdown.
		NetInfoman.Shutdown();
	}

	/// <summary>
	/// Each editor wrapper wraps the native window handle in an IntPtr and shows any exception in a
	/// message box, so no managed exception escapes to the native caller.
	/// </summary>
	internal static unsafe void FilialEditor_Show(HWND__* parent, uint menuID)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			FilialadressenEditor.Show(parentHandle, menuID);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// Turns the editor's bool into 1 or 0 for the native caller.
	/// </summary>
	internal static int FilialEditor_IsOpen()
	{
		int result;
		if (FilialadressenEditor.IsOpen())
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void FilialEditor_ShowDialog(HWND__* parent)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			FilialadressenEditor.ShowDialog(parentHandle);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static unsafe void KundenEditor_Show(HWND__* parent, uint menuID)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			KundenEditor.Show(parentHandle, menuID);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static int KundenEditor_IsOpen()
	{
		int result;
		if (KundenEditor.IsOpen())
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void KundenEditor_ShowDialog(HWND__* parent)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			KundenEditor.ShowDialog(parentHandle);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static unsafe void LieferantenAdressdatenEditor_Show(HWND__* parent, uint menuID)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			LieferantenAdressdatenEditor.Show(parentHandle, menuID);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static int LieferantenAdressdatenEditor_IsOpen()
	{
		int result;
		if (LieferantenAdressdatenEditor.IsOpen())
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void LieferantenAdressdatenEditor_ShowDialog(HWND__* parent)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			LieferantenAdressdatenEditor.ShowDialog(parentHandle);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static unsafe void MengenschluesselEditor_Show(HWND__* parent, uint menuID)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			MengenschluesselEditor.Show(parentHandle, menuID);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static int MengenschluesselEditor_IsOpen()
	{
		int result;
		if (MengenschluesselEditor.IsOpen())
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void MengenschluesselEditor_ShowDialog(HWND__* parent)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			MengenschluesselEditor.ShowDialog(parentHandle);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	/// <summary>
	/// The liste value is passed through unchanged and selects which list the Merkmal editor shows
	/// or checks.
	/// </summary>
	internal static unsafe void MerkmalEditor_Show(HWND__* parent, uint menuID, int liste)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			MerkmalEditor.Show(parentHandle, menuID, liste);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static int MerkmalEditor_IsOpen(int liste)
	{
		int result;
		if (MerkmalEditor.IsOpen(liste))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void MerkmalEditor_ShowDialog(HWND__* parent, int liste)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			MerkmalEditor.ShowDialog(parentHandle, liste);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static unsafe void VerkauferEditor_Show(HWND__* parent, uint menuID)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			VerkauferEditor.Show(parentHandle, menuID);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static int VerkauferEditor_IsOpen()
	{
		int result;
		if (VerkauferEditor.IsOpen())
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void VerkauferEditor_ShowDialog(HWND__* parent)
	{
		try
		{
			IntPtr parentHandle = new IntPtr((void*)parent);
			VerkauferEditor.ShowDialog(parentHandle);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static unsafe void EinzelteilAnzeigen_Show(HWND__* parent, uint menuID, int* selectedIdent)
	{
		try
		{
			int? selected;
			// A null pointer becomes a null int?, otherwise the pointed-to value is copied before
			// the window opens.
			if (selectedIdent != null)
			{
				selected = *selectedIdent;
			}
			else
			{
				selected = null;
			}
			IntPtr parentHandle = new IntPtr((void*)parent);
			EinzelteilAnzeigen.Show(parentHandle, menuID, selected);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static int EinzelteilAnzeigen_IsOpen()
	{
		int result;
		if (EinzelteilAnzeigen.IsOpen())
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void EinzelteilAnzeigen_ShowDialog(HWND__* parent, int* selectedIdent)
	{
		try
		{
			int? selected;
			// Same null-pointer-to-null mapping as in the non-modal Show.
			if (selectedIdent != null)
			{
				selected = *selectedIdent;
			}
			else
			{
				selected = null;
			}
			IntPtr parentHandle = new IntPtr((void*)parent);
			EinzelteilAnzeigen.ShowDialog(parentHandle, selected);
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.ToString());
		}
	}

	internal static void NetInfoman_Dump()
	{
		// Delegates directly to NetInfomanDumper.Dump.
		NetInfomanDumper.Dump();
	}

	internal static void SplashScreen_Show()
	{
		SplashScreen.Show();
	}

	internal static void SplashScreen_Close()
	{
		SplashScreen.Close();
	}

	internal static unsafe void SplashScreen_SetText(sbyte* str)
	{
		// The text is read from a null-terminated byte string before being passed on.
		SplashScreen.SetText(new string(str));
	}
}
