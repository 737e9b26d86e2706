using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NativeHost")]
[assembly: InternalsVisibleTo("deBrileTia.Tests")]

// The C header types of the native host's interface.

/// <summary>Handle block of an open INI file: GCHandles of the reader and of the last exception.</summary>
internal struct tagINIFile
{
	internal int ini;
	internal int exception;
}

internal struct HWND__
{
	internal int unused;
}

/// <summary>The host's three callback function pointers.</summary>
internal struct tagNetInfomanCallbacks
{
	internal int callback1;
	internal int callback2;
	internal int callback3;
}
