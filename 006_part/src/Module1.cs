/*
 * Supplies C++ standard-library and JSON-library behaviour over raw memory: byte-wise character
 * traits, a sized allocator with an over-aligned path for large blocks, string and iterator
 * accessors, function-wrapper checks and JSON type-tag tests. Most helpers take a self pointer and
 * read or write fixed byte offsets in it, and several hold addresses in 32-bit ints, so they only
 * fit objects with exactly that layout. Allocate and Deallocate share one contract: the same count
 * and size must reach both, because the 4096-byte threshold decides whether a back pointer is
 * written and later read. String helpers agree that the length sits at offset 16, the capacity at
 * offset 20, and the characters sit inline below capacity 16 or behind a pointer at offset 0
 * otherwise. A certificate callback that accepts only error-free results is installed through
 * ServicePointManager when no callback is set yet.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one address for the life of the
    /// application domain. Unmanaged code that holds a pointer to one of them therefore keeps
    /// seeing the same storage.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static d.Progress aoq;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int aos;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static d.Progress aot;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int aoy;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static d.Progress aoz;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool apb;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static d.Progress apc;

    /// <summary>
    /// The type is a pointer to unmanaged no-argument function pointers, so it can address an array
    /// of them; __onexitbegin_app_domain has the same type, and __exit_list_size_app_domain is a
    /// plain uint.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* app;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int apq;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// EncodePointer and DecodePointer are inverse Win32 calls. A pointer passed through
    /// EncodePointer must go back through DecodePointer before it is dereferenced or called.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Each declaration from here on is an unmanaged call using cdecl, unless it names StdCall as
    /// _CxxThrowException and Sleep do. Strings travel as raw sbyte pointers, so no marshalling or
    /// copying takes place on the way.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* malloc(uint p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo_noreturn();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int strtol(sbyte* p0, sbyte** p1, int p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong strtoull(sbyte* p0, sbyte** p1, int p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// _errno returns a pointer to the calling thread's errno, which strtol, strtoll, strtoull and
    /// strtod set when a parsed value is out of range.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* _errno();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// localeconv returns the C runtime's current numeric formatting record, including the decimal
    /// point that strtod expects.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe lconv* localeconv();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrDestroy(void* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, uint p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long strtoll(sbyte* p0, sbyte** p1, int p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void csv(sbyte* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void csw();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void csx(sbyte* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void csy();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double strtod(sbyte* p0, sbyte** p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe short _dtest(double* p0);

    /// <summary>
    /// memmove copies correctly even when source and destination overlap, which lets MoveChars
    /// shift characters within one buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void csz(void* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    /// <summary>
    /// Sleep takes its delay in milliseconds.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    internal static int GetIntMin()
    {
        return int.MinValue;
    }

    /// <summary>
    /// Forwards to __ExceptionPtrDestroy; self goes as an untyped pointer, so whatever lies at that
    /// address is handled as an exception_ptr.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* self)
    {
        __ExceptionPtrDestroy((void*)self);
    }

    /// <summary>
    /// Copies _Rhs into self through __ExceptionPtrCopy and returns self, so assignments can be
    /// chained the way C++ operator= allows.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy((void*)self, (void*)_Rhs);
        return self;
    }

    /// <summary>
    /// Placement form: the size is ignored and _Where comes back unchanged, so nothing is allocated
    /// and the caller keeps ownership of the memory. The matching delete(void*, void*) below does
    /// nothing for the same reason.
    /// </summary>
    internal static unsafe void* @new(uint _Size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* ptr, void* place)
    {
    }

    /// <summary>
    /// Compares bytes as unsigned values for exactly _Count positions and returns at the first
    /// difference, without stopping at a zero byte. For example, -128 held in an sbyte is read as
    /// 128 and ranks above 'A' (65), giving 1. A count of 0 returns 0 without reading either
    /// pointer.
    /// </summary>
    internal static unsafe int CompareChars(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        for (; 0u < _Count; _Count--)
        {
            byte left = *(byte*)_First1;
            byte right = *(byte*)_First2;
            if (left < right)
            {
                return -1;
            }
            if (right < left)
            {
                return 1;
            }
            _First1++;
            _First2++;
        }
        return 0;
    }

    /// <summary>
    /// Counts bytes up to the first zero, so an empty string returns 0 without entering the loop.
    /// _First must point to a zero-terminated run, because the loop has no upper bound. For "abc"
    /// the end pointer stops on the terminator 3 bytes on, giving 3.
    /// </summary>
    internal static unsafe uint GetCharsLength(sbyte* _First)
    {
        if (*_First == 0)
        {
            return 0u;
        }
        sbyte* end = _First;
        do
        {
            end++;
        }
        while (*end != 0);
        return (uint)((int)((nint)end - (nint)_First));
    }

    /// <summary>
    /// A count of 0 returns _First1 without calling memmove. Otherwise the value memmove returns,
    /// which is the destination, is passed back.
    /// </summary>
    internal static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        if (_Count == 0u)
        {
            return _First1;
        }
        return (sbyte*)Module1.memmove((void*)_First1, (void*)_First2, _Count);
    }

    internal static unsafe void AssignChar(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Keeps only the low 8 bits: 65 gives 65, while 255 and the -1 from GetEof both give -1. End
    /// of input must therefore be tested on the int before it is narrowed.
    /// </summary>
    internal static unsafe sbyte ToCharType(int* _Meta)
    {
        return (sbyte)(*_Meta);
    }

    /// <summary>
    /// Reading through byte gives 0..255, so a character never equals the -1 that GetEof returns.
    /// </summary>
    internal static unsafe int ToIntType(sbyte* _Ch)
    {
        return (byte)(*_Ch);
    }

    internal static int GetEof()
    {
        return -1;
    }

    /// <summary>
    /// The _Container_base0 and _Iterator_base0 overloads keep no state: OrphanAll and Adopt do
    /// nothing, and GetContainer always returns null.
    /// </summary>
    internal static unsafe void OrphanAll(std._Container_base0* self)
    {
    }

    internal static unsafe void Adopt(std._Iterator_base0* self, void* container)
    {
    }

    internal static unsafe std._Container_base0* GetContainer(std._Iterator_base0* self)
    {
        return null;
    }

    /// <summary>
    /// Nothing is taken from other: self's first int is reset to 0 whatever other holds, and self
    /// is returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Container_base12* CopyContainerBase(std._Container_base12* self, std._Container_base12* other)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Copies _Parent's first int into self's first int. With a null _Parent, self keeps its
    /// current value.
    /// </summary>
    internal static unsafe void Adopt(std._Iterator_base12* self, std._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(int*)self = *(int*)_Parent;
        }
    }

    /// <summary>
    /// Returns a block of _Count * _Sz bytes, or null when _Count is zero. _Sz must not be zero,
    /// because the overflow test divides by it. Deallocate must later get the same _Count and _Sz, since
    /// its 4096-byte test decides whether it reads a stored back pointer.
    /// </summary>
    internal static unsafe void* Allocate(uint _Count, uint _Sz, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Try_aligned_allocation)
    {
        if (_Count == 0u)
        {
            return null;
        }
        // Catches products that would wrap in 32 bits. With _Sz 8 and _Count 536870912,
        // uint.MaxValue / 8 is 536870911, which is smaller than the count, so csy is called.
        if (uint.MaxValue / _Sz < _Count)
        {
            csy();
        }
        // Only this branch stores a back pointer. Deallocate applies its 4096-byte test to _Count
        // * _Sz alone, so it expects a back pointer for every block of that size, whatever
        // _Try_aligned_allocation was here.
        if (_Try_aligned_allocation && 4096u <= _Count * _Sz)
        {
            uint num = _Count * _Sz;
            // The 35 extra bytes cover up to 31 bytes lost when rounding to a 32-byte boundary,
            // plus the 4-byte back pointer stored just below the returned address.
            uint blockSize = num + 35u;
            // When num is so large that adding 35 wraps, the sum comes out no larger than num. For
            // example, 4294967280 plus 35 wraps to 19, so csy is called.
            if (blockSize <= num)
            {
                csy();
            }
            // The raw address is held in a uint, so this path handles addresses as 32-bit values;
            // a null result goes to _invalid_parameter_noinfo_noreturn.
            uint block = (uint)@new(blockSize);
            if (block == 0u)
            {
                _invalid_parameter_noinfo_noreturn();
            }
            // Adding 35 and clearing the low five bits rounds down to a multiple of 32 that lies 4
            // to 35 bytes past block. For block 1000, 1035 rounds to 1024, and block is then
            // written as an int at 1020, which is still inside the allocation.
            void* aligned = (void*)(block + 35u & 4294967264u);
            *(int*)((nint)aligned - 4) = (int)block;
            return aligned;
        }
        else
        {
            // Blocks under 4096 bytes, and blocks of any size when _Try_aligned_allocation is
            // false, come straight from @new with no header, so the returned pointer is the one to
            // delete.
            uint num = _Count * _Sz;
            void* allocated = @new(num);
            if (allocated == null)
            {
                _invalid_parameter_noinfo_noreturn();
            }
            return allocated;
        }
    }

    /// <summary>
    /// _Count and _Sz must match the Allocate call that produced _Ptr. For blocks of 4096 bytes or more,
    /// the real start is recovered from the int stored 4 bytes below _Ptr before delete is called.
    /// </summary>
    internal static unsafe void Deallocate(void* _Ptr, uint _Count, uint _Sz)
    {
        // This is the same overflow test Allocate uses, but here a failure goes to
        // _invalid_parameter_noinfo_noreturn; _Sz must again be nonzero.
        if (_Count > uint.MaxValue / _Sz)
        {
            _invalid_parameter_noinfo_noreturn();
        }
        if (4096u <= _Count * _Sz)
        {
            // Allocate only returns large blocks on a 32-byte boundary, so any other address is
            // rejected.
            if (((nint)_Ptr & 31) != 0)
            {
                _invalid_parameter_noinfo_noreturn();
            }
            // Reads the block start that Allocate wrote as an int 4 bytes below _Ptr.
            uint block = (uint)(*(int*)((nint)_Ptr - 4));
            // A real block start always lies below the aligned pointer, because Allocate's
            // rounding moves forward by at least 4 bytes.
            if (block >= (nuint)(nint)_Ptr)
            {
                _invalid_parameter_noinfo_noreturn();
            }
            uint offset = (uint)(int)((nint)_Ptr - (int)block);
            // Allocate's rounding always leaves the aligned address 4 to 35 bytes past the block start.
            // For example, a start of 32k + 28 gives 4 and a start of 32k + 29 gives 35. Anything
            // outside that range is rejected.
            if (4u > offset)
            {
                _invalid_parameter_noinfo_noreturn();
            }
            if (offset > 35u)
            {
                _invalid_parameter_noinfo_noreturn();
            }
            // From here on _Ptr is the address @new returned, which is what delete must receive;
            // small blocks reach delete unchanged.
            _Ptr = (void*)block;
        }
        delete(_Ptr);
    }

    /// <summary>
    /// This allocator type carries no state, so copying leaves self as it is and returns it; the
    /// InitEmpty overloads below likewise only return self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.fq* CopyAllocator(std.fq* self, std.fq* other)
    {
        return self;
    }

    internal static unsafe std.fr* InitEmpty(std.fr* self)
    {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.fr* InitEmpty(std.fr* self, std.fr* other)
    {
        return self;
    }

    /// <summary>
    /// Reads the first int of the position record as an unsigned count.
    /// </summary>
    internal static unsafe uint GetCharsReadTotal(nlohmann.detail.position_t* self)
    {
        return (uint)(*(int*)self);
    }

    /// <summary>
    /// SetBegin stores 0, which IsBegin treats as the test that is true; SetEnd stores 1.
    /// </summary>
    internal static unsafe void SetBegin(nlohmann.detail.primitive_iterator_t* self)
    {
        *(int*)self = 0;
    }

    internal static unsafe void SetEnd(nlohmann.detail.primitive_iterator_t* self)
    {
        *(int*)self = 1;
    }

    /// <summary>
    /// Only 0 counts as begin. The 1 stored by SetEnd and the int.MinValue stored by
    /// InitPrimitiveIterator both give false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBegin(nlohmann.detail.primitive_iterator_t* self)
    {
        return *(int*)self == 0;
    }

    /// <summary>
    /// Sets the iterator to int.MinValue, the same value GetIntMin returns. InitPrimitiveIterator and IncrementPrimitiveIterator both return self.
    /// </summary>
    internal static unsafe nlohmann.detail.primitive_iterator_t* InitPrimitiveIterator(nlohmann.detail.primitive_iterator_t* self)
    {
        *(int*)self = int.MinValue;
        return self;
    }

    /// <summary>
    /// Adds 1 to the stored int: from -1 the value reaches 0, at which point IsBegin becomes true.
    /// At int.MaxValue, unchecked C# arithmetic wraps the value to int.MinValue.
    /// </summary>
    internal static unsafe nlohmann.detail.primitive_iterator_t* IncrementPrimitiveIterator(nlohmann.detail.primitive_iterator_t* self)
    {
        *(int*)self = *(int*)self + 1;
        return self;
    }

    /// <summary>
    /// Returns the byte at *index and advances *index by one. Once *index reaches the length at
    /// offset 16, it returns 0 and leaves *index unchanged, so repeated calls at the end keep
    /// returning 0. A zero byte inside the string also returns 0, but that call does advance the
    /// index.
    /// </summary>
    internal static unsafe sbyte NextChar(std.fs* str, uint* index)
    {
        uint position = (uint)(*(int*)index);
        sbyte result;
        if (position >= (uint)(*(int*)((nint)str + 16)))
        {
            result = 0;
        }
        else
        {
            // A capacity at offset 20 of 16 or more means the characters live in a separate buffer
            // whose pointer is at offset 0; smaller capacities keep them inside the object itself.
            // PushBackChar chooses the buffer the same way.
            sbyte* data = (*(uint*)((nint)str + 20) >= 16u) ? (*(sbyte**)str) : ((sbyte*)str);
            result = *(data + (int)position);
            *(int*)index = (int)(position + 1u);
        }
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDigit(sbyte c)
    {
        // Adding 208 and reading the result as a byte equals subtracting 48 modulo 256. So '0'
        // (48) through '9' (57) map to 0..9, while '/' (47) wraps to 255 and ':' (58) gives 10,
        // and both of those are rejected.
        return (byte)(c + 208) <= 9;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsBlank(sbyte c)
    {
        // Only space (32) and tab (9) count as blank; newline and carriage return do not.
        return c == 32 || c == 9;
    }

    /// <summary>
    /// self is not read. Base 0 lets strtol choose the base from the text: "0x1F" gives 31, "010"
    /// gives 8 and "10" gives 10. *end receives the address where parsing stopped.
    /// </summary>
    internal static unsafe int ParseInteger(ls.g.__l2.co* self, sbyte* start, sbyte** end)
    {
        return Module1.strtol(start, end, 0);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool CertValidationHandler(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // Accepts a server certificate only when no policy errors were reported; sender,
        // certificate and chain are not inspected.
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Installs CertValidationHandler only when no callback is set, so an existing process-wide
    /// callback stays in place. Delegate.Combine with a null first argument returns the new
    /// delegate alone.
    /// </summary>
    internal static void EnsureValidCertificateHandler()
    {
        if (ServicePointManager.ServerCertificateValidationCallback == null)
        {
            ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(CertValidationHandler));
        }
    }

    /// <summary>
    /// Each DestroyFunction overload reinterprets self as another type before calling TidyFunction:
    /// gh as ie, gg as ig, gf as gk, ge as gl, and gc as ij.
    /// </summary>
    internal static unsafe void DestroyFunction(std.gh* self)
    {
        TidyFunction((std.ie*)self);
    }

    internal static unsafe void DestroyFunction(std.gg* self)
    {
        TidyFunction((std.ig*)self);
    }

    internal static unsafe void DestroyFunction(std.gf* self)
    {
        TidyFunction((std.gk*)self);
    }

    internal static unsafe void DestroyFunction(std.ge* self)
    {
        TidyFunction((std.gl*)self);
    }

    internal static unsafe void DestroyFunction(std.gc* self)
    {
        TidyFunction((std.ij*)self);
    }

    /// <summary>
    /// Sets the int at offset 36 to 0; allocator is not used. The same zeroing appears in the five InitFuncClass
    /// overloads.
    /// </summary>
    internal static unsafe std.gc* InitFunction(std.gc* self, void* allocator)
    {
        *(int*)((nint)self + 36) = 0;
        return self;
    }

    /// <summary>
    /// DestroyJsonValue receives the value that starts at offset 1, together with the tag byte at
    /// offset 0. IsJsonString and IsJsonArray test that same tag byte.
    /// </summary>
    internal static unsafe void DestroyJson(nlohmann.gi* self)
    {
        DestroyJsonValue((nlohmann.gi.json_value*)((nint)self + 1), (nlohmann.detail.value_t)(*(byte*)self));
    }

    /// <summary>
    /// Reads the element count stored at offset 4; CopyValarray passes the same field from its
    /// source to GrowValarray.
    /// </summary>
    internal static unsafe uint GetValarraySize(std.gr* self)
    {
        return (uint)(*(int*)((nint)self + 4));
    }

    /// <summary>
    /// ReleaseBlock runs on self before GrowValarray copies _Right's int at offset 4 and its first int. GetValarraySize reads the
    /// same offset-4 field.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.gr* CopyValarray(std.gr* self, std.gr* _Right)
    {
        ReleaseBlock(self, false);
        GrowValarray(self, (uint)(*(int*)((nint)_Right + 4)), *(int*)_Right, 1u);
        return self;
    }

    /// <summary>
    /// A string counts as empty when its stored length is 0, whatever its capacity.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsStringEmpty(std.fs* self)
    {
        return *(int*)((nint)self + 16) == 0;
    }

    /// <summary>
    /// GetStringSize and GetStringLength read the same length field at offset 16 that IsStringEmpty tests for zero.
    /// </summary>
    internal static unsafe uint GetStringSize(std.fs* self)
    {
        return (uint)(*(int*)((nint)self + 16));
    }

    internal static unsafe uint GetStringLength(std.fs* self)
    {
        return (uint)(*(int*)((nint)self + 16));
    }

    internal static unsafe void PushBackChar(std.fs* self, sbyte _Ch)
    {
        // _Ch is written at the old length, the length is raised by one, and a zero terminator is
        // written at the new length. For length 3, _Ch goes to index 3, the length becomes 4 and
        // the zero goes to index 4, so the buffer needs room for length plus one.
        uint size = (uint)(*(int*)((nint)self + 16));
        // When the length equals the capacity, GrowString is called with length + 1 before writing. For
        // example, length 15 and capacity 15 calls GrowString(self, 16, false).
        if ((int)size == *(int*)((nint)self + 20))
        {
            GrowString(self, size + 1u, false);
        }
        // The data pointer is read only after GrowString, so it reflects whatever offset 20 holds by
        // then.
        sbyte* data = (*(uint*)((nint)self + 20) >= 16u) ? (*(sbyte**)self) : ((sbyte*)self);
        *(sbyte*)(*(int*)((nint)self + 16) + (nint)data) = _Ch;
        *(int*)((nint)self + 16) = *(int*)((nint)self + 16) + 1;
        *(sbyte*)(*(int*)((nint)self + 16) + (nint)data) = 0;
    }

    /// <summary>
    /// The length is counted the same way as in GetCharsLength and excludes the terminator.
    /// </summary>
    internal static unsafe std.fs* Append(std.fs* self, sbyte* _Ptr)
    {
        uint count;
        if (*_Ptr == 0)
        {
            count = 0u;
        }
        else
        {
            sbyte* end = _Ptr;
            do
            {
                end++;
            }
            while (*end != 0);
            count = (uint)((int)((nint)end - (nint)_Ptr));
        }
        // Passes the counted length, so the terminator itself is not appended.
        return Append(self, _Ptr, count);
    }

    internal static unsafe std.fs* Append(std.fs* self, std.fs* _Right)
    {
        // Passes start offset 0 and count uint.MaxValue to the four-argument overload; no string
        // length can exceed that count.
        return Append(self, _Right, 0u, uint.MaxValue);
    }

    /// <summary>
    /// Assigning an object to itself leaves it untouched. Otherwise TidyString runs before MoveString copies
    /// _Right.
    /// </summary>
    internal static unsafe std.fs* MoveAssignString(std.fs* self, std.fs* _Right)
    {
        if ((nint)self != (nint)_Right)
        {
            TidyString(self, true, 0u);
            MoveString(self, _Right);
        }
        return self;
    }

    /// <summary>
    /// The three DestroyStringBase overloads, like AssertInvariant at the end, have empty bodies
    /// and release nothing.
    /// </summary>
    internal static unsafe void DestroyStringBase(std.hu* self)
    {
    }

    internal static unsafe void DestroyStringBase(std.hy* self)
    {
    }

    internal static unsafe void DestroyStringBase(std.ic* self)
    {
    }

    /// <summary>
    /// The DestroyFuncClass overloads forward self to TidyFunction unchanged, while the
    /// DestroyFunction overloads above reach TidyFunction through a cast.
    /// </summary>
    internal static unsafe void DestroyFuncClass(std.ie* self)
    {
        TidyFunction(self);
    }

    internal static unsafe std.ie* InitFuncClass(std.ie* self)
    {
        *(int*)((nint)self + 36) = 0;
        return self;
    }

    internal static unsafe void DestroyFuncClass(std.ig* self)
    {
        TidyFunction(self);
    }

    internal static unsafe std.ig* InitFuncClass(std.ig* self)
    {
        *(int*)((nint)self + 36) = 0;
        return self;
    }

    /// <summary>
    /// Offset 36 holds the pointer that IsFunctionEmpty tests for zero, so a freshly zeroed object reports true
    /// there.
    /// </summary>
    internal static unsafe std.ih* GetFunctionImpl(std.gk* self)
    {
        return (std.ih*)(*(int*)((nint)self + 36));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionEmpty(std.gk* self)
    {
        return *(int*)((nint)self + 36) == 0;
    }

    internal static unsafe void DestroyFuncClass(std.gk* self)
    {
        TidyFunction(self);
    }

    internal static unsafe std.gk* InitFuncClass(std.gk* self)
    {
        *(int*)((nint)self + 36) = 0;
        return self;
    }

    /// <summary>
    /// Like the gk overload, this reads offset 36 as an int and turns it into a pointer, so an
    /// object zeroed by InitFuncClass yields null.
    /// </summary>
    internal static unsafe std.ii* GetFunctionImpl(std.gl* self)
    {
        return (std.ii*)(*(int*)((nint)self + 36));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionEmpty(std.gl* self)
    {
        return *(int*)((nint)self + 36) == 0;
    }

    internal static unsafe void DestroyFuncClass(std.gl* self)
    {
        TidyFunction(self);
    }

    internal static unsafe std.gl* InitFuncClass(std.gl* self)
    {
        *(int*)((nint)self + 36) = 0;
        return self;
    }

    internal static unsafe void DestroyFuncClass(std.ij* self)
    {
        TidyFunction(self);
    }

    internal static unsafe std.ij* InitFuncClass(std.ij* self)
    {
        *(int*)((nint)self + 36) = 0;
        return self;
    }

    /// <summary>
    /// In the JSON library's value_t numbering, 3 is string and 2 is array. The tag is read from
    /// the first byte, the same byte DestroyJson reads.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsJsonString(nlohmann.gi* self)
    {
        return *(byte*)self == 3;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsJsonArray(nlohmann.gi* self)
    {
        return *(byte*)self == 2;
    }

    internal static unsafe void AssertInvariant(nlohmann.gi* self)
    {
    }
}
