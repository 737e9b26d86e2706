internal partial class Module1
{
    /// <summary>
    /// When _Constructed is set, reads the 32-bit pointer word at offset 0 and, if it is nonzero,
    /// frees it through delete with a size of 4. Whether or not that ran, the word at offset 4 and
    /// the pointer word are then both zeroed, so a second call finds a zero pointer and frees
    /// nothing.
    /// </summary>
    internal static unsafe void ReleaseBlock(std.gr* self, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Constructed)
    {
        if (_Constructed)
        {
            uint block;
            block = *(uint*)((long)self + 0);
            // A zero word means no block is held, so delete is skipped.
            if (block != 0u)
            {
                delete((void*)block, 4u);
            }
        }
        *(uint*)((long)self + 0x04) = (uint)0;
        *(uint*)((long)self + 0x0) = (uint)0;
    }

    internal static unsafe void DestroyBuffer(std.ic._Bxty* self)
    {
    }

    /// <summary>
    /// Ignores self and the unused argument and returns source itself, so the result aliases the
    /// caller's object rather than a new one.
    /// </summary>
    internal static unsafe std.iq* RebindCharAllocator(std.iq* self, std.iq* source, std._Nil unused)
    {
        return source;
    }

    /// <summary>
    /// GetReservePtr and GetReservePtrConst both point at the word at offset 0x14. GetStringBegin
    /// and GetStringEnd compare that word with 16 to choose between inline and pointed-to storage,
    /// so writing through this pointer changes that choice.
    /// </summary>
    internal static unsafe uint* GetReservePtr(std.hu* self)
    {
        return (uint*)((long)self + 0x14);
    }

    /// <summary>
    /// Address of the size word at offset 0x10, the count GetStringEnd adds to the data start;
    /// GetSizePtrConst returns the same address.
    /// </summary>
    internal static unsafe uint* GetSizePtr(std.hu* self)
    {
        return (uint*)((long)self + 0x10);
    }

    internal static unsafe uint* GetSizePtrConst(std.hu* self)
    {
        return (uint*)((long)self + 0x10);
    }

    /// <summary>
    /// The storage begins at offset 0, so self is only reinterpreted and no offset is added.
    /// </summary>
    internal static unsafe std.ic* GetStringStorage(std.hu* self)
    {
        return (std.ic*)self;
    }

    internal static unsafe std.iq* GetCharAllocator(std.hu* self)
    {
        return (std.iq*)self;
    }

    internal static unsafe std.iq* GetCharAllocatorConst(std.hu* self)
    {
        return (std.iq*)self;
    }

    internal static unsafe void InitStringVal(std.hu* self, std.iq* _Al)
    {
    }

    /// <summary>
    /// Compares two byte ranges lexicographically as unsigned values and returns -1, 0 or 1. Only
    /// the given sizes bound the reads, so neither range needs a terminator.
    /// </summary>
    internal static unsafe int CompareChars(sbyte* _Left, uint _Left_size, sbyte* _Right, uint _Right_size)
    {
        uint count;
        // Only the shorter length is scanned byte by byte, so neither pointer is read past its own
        // size; for sizes 3 and 5 the loop runs 3 times.
        if (_Left_size >= _Right_size)
        {
            count = _Right_size;
        }
        else
        {
            count = _Left_size;
        }

        for (uint index = 0u; index < count; index++)
        {
            // Bytes are read as byte, not sbyte, so 0x80 ranks above 0x7F even though the
            // parameters are sbyte pointers.
            byte leftChar = *(byte*)((long)_Left + index);
            byte rightChar = *(byte*)((long)_Right + index);
            if (leftChar < rightChar)
            {
                return -1;
            }

            if (leftChar > rightChar)
            {
                return 1;
            }
        }

        // With an equal shared prefix the shorter range sorts first. Comparing "ab" (2) with "abc"
        // (3) finishes the loop and returns -1 here, and equal sizes fall through to 0.
        if (_Left_size < _Right_size)
        {
            return -1;
        }

        return _Left_size > _Right_size ? 1 : 0;
    }

    /// <summary>
    /// Reads the same word at 0x14 that GetStringBegin tests against 16.
    /// </summary>
    internal static unsafe uint GetCapacity(std.fs* self)
    {
        return (uint)(*(uint*)((long)self + 0x14));
    }

    /// <summary>
    /// Writes the address one past the last stored byte into result and returns result. A word at
    /// 0x14 of 16 or more means the data lives behind the pointer at offset 0; below 16 the bytes
    /// sit inline from self. For size 5 and a word of 15 the result is self + 5.
    /// </summary>
    internal static unsafe std.da* GetStringEnd(std.fs* self, std.da* result)
    {
        sbyte* data;
        if (16u <= (uint)(*(uint*)((long)self + 0x14)))
        {
            data = *(sbyte**)((long)self + 0);
        }
        else
        {
            data = (sbyte*)self;
        }

        *(sbyte**)((long)result + 0x0) = (sbyte*)((long)data + *(uint*)((long)self + 0x10));
        return result;
    }

    /// <summary>
    /// Makes the same storage choice as GetStringEnd but adds no size, so for an object whose size
    /// at 0x10 is 0, begin and end are equal.
    /// </summary>
    internal static unsafe std.da* GetStringBegin(std.fs* self, std.da* result)
    {
        sbyte* data;
        if (16u <= (uint)(*(uint*)((long)self + 0x14)))
        {
            data = *(sbyte**)((long)self + 0);
        }
        else
        {
            data = (sbyte*)self;
        }

        *(sbyte**)((long)result + 0x0) = data;
        return result;
    }

    /// <summary>
    /// Measures a zero-terminated byte string and passes it with its length to Assign, so the
    /// terminator itself is not counted.
    /// </summary>
    internal static unsafe std.fs* AssignCString(std.fs* self, sbyte* _Ptr)
    {
        sbyte* cursor;
        uint length;
        // An empty string is answered at once because the do-while below always steps one byte
        // before testing, and would otherwise run past a leading terminator.
        if (*(sbyte*)((long)_Ptr + 0) == 0)
        {
            length = 0u;
        }
        else
        {
            cursor = _Ptr;
            do
            {
                cursor = (sbyte*)((long)cursor + 1);
            }while (*(sbyte*)((long)cursor + 0) != 0);

            // The cursor stops on the terminator, so for "abc" it ends at _Ptr + 3 and length is
            // 3.
            length = (uint)((long)cursor - (long)_Ptr);
        }

        return Assign(self, _Ptr, length);
    }

    /// <summary>
    /// Passes offset 0 and the largest possible count, uint.MaxValue, so the count itself excludes
    /// no byte of _Right.
    /// </summary>
    internal static unsafe std.fs* AppendString(std.fs* self, std.fs* _Right)
    {
        return Append(self, _Right, 0u, uint.MaxValue);
    }

    /// <summary>
    /// Transfers the contents of _Right into self and then resets _Right through TidyString. The
    /// word at 0x14 selects the path: below 16 the bytes are inline and are copied; otherwise only
    /// the pointer at offset 0 is taken over. On both paths the size at 0x10 and the word at 0x14
    /// are copied afterward.
    /// </summary>
    internal static unsafe void MoveString(std.fs* self, std.fs* _Right)
    {
        if ((uint)(*(uint*)((long)_Right + 0x14)) < 16u)
        {
            uint count;
            // Copies size + 1 bytes so the slot after the content comes along as well; for size 4
            // that is 5 bytes. The sum is 0 only when the size is uint.MaxValue, and that case
            // skips memmove.
            count = (uint)(*(uint*)((long)_Right + 0x10) + 1u);
            if (count != 0u)
            {
                memmove(self, _Right, count);
            }
        }
        else
        {
            // The source's pointer word is zeroed right after it is taken over, so _Right no
            // longer refers to the block now held by self when TidyString runs on it.
            if (self != null)
            {
                *(nint*)((long)self + 0) = *(nint*)((long)_Right + 0);
            }

            *(uint*)((long)_Right + 0x0) = (uint)0;
        }

        *(uint*)((long)self + 0x10) = *(uint*)((long)_Right + 0x10);
        *(uint*)((long)self + 0x14) = *(uint*)((long)_Right + 0x14);
        // Runs last, after the size and the word at 0x14 have been read from _Right; resetting
        // _Right earlier would copy the reset values instead.
        TidyString(_Right, false, 0u);
    }

    /// <summary>
    /// Frees _Count elements at _Ptr through Deallocate with a per-element figure of 14, and the
    /// allocator argument is not used. DeallocateArray and DeallocateBinary do the same with 12 and
    /// 8, and FreeObject, FreeArray and FreeBinary repeat these three calls.
    /// </summary>
    internal static unsafe void DeallocateObject(std.ix* _Al, nlohmann.iy* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 14u);
    }

    internal static unsafe std.ix* GetObjectAllocator(std.ix* self)
    {
        return self;
    }

    internal static unsafe void DeallocateArray(std.ja* _Al, std.ik* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 12u);
    }

    internal static unsafe std.ja* GetArrayAllocator(std.ja* self)
    {
        return self;
    }

    internal static unsafe void DeallocateBinary(std.jc* _Al, std.jd* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 8u);
    }

    internal static unsafe std.jc* GetBinaryAllocator(std.jc* self)
    {
        return self;
    }

    /// <summary>
    /// Returns self as the address of the first-element pointer at offset 0; GetLastPtr and
    /// GetEndPtr give offsets 4 and 8 of the same three-pointer layout.
    /// </summary>
    internal static unsafe nlohmann.gi** GetFirstPtr(std.je* self)
    {
        return (nlohmann.gi**)self;
    }

    internal static unsafe void* GetFunctionSpace(std.ie* self)
    {
        return self;
    }

    /// <summary>
    /// Stores the implementation pointer at offset 0x24 of self. IsFunctionEmpty tests this slot
    /// for null, and IsFunctionLocal compares it with self, the address GetFunctionSpace returns.
    /// </summary>
    internal static unsafe void SetFunctionImpl(std.ie* self, std.jf* _Ptr)
    {
        *(std.jf**)((long)self + 0x24) = _Ptr;
    }

    internal static unsafe std.jf* GetFunctionImpl(std.ie* self)
    {
        return *(std.jf**)((long)self + 0x24);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionEmpty(std.ie* self)
    {
        // True only when the slot at 0x24 is null; any stored pointer, whether local or not,
        // counts as non-empty.
        return (byte)(((ulong)(*(std.jf**)((long)self + 0x24)) == 0u) ? 1u : 0u) != 0u;
    }

    internal static unsafe void* GetFunctionSpace(std.ig* self)
    {
        return self;
    }

    internal static unsafe void SetFunctionImpl(std.ig* self, std.jg* _Ptr)
    {
        *(std.jg**)((long)self + 0x24) = _Ptr;
    }

    internal static unsafe std.jg* GetFunctionImpl(std.ig* self)
    {
        return *(std.jg**)((long)self + 0x24);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionEmpty(std.ig* self)
    {
        return (byte)(((ulong)(*(std.jg**)((long)self + 0x24)) == 0u) ? 1u : 0u) != 0u;
    }

    internal static unsafe void* GetFunctionSpace(std.gk* self)
    {
        return self;
    }

    /// <summary>
    /// Uses the same 0x24 slot as the other SetFunctionImpl overloads; IsFunctionLocal for this
    /// type reads it back.
    /// </summary>
    internal static unsafe void SetFunctionImpl(std.gk* self, std.ih* _Ptr)
    {
        *(std.ih**)((long)self + 0x24) = _Ptr;
    }

    internal static unsafe void* GetFunctionSpace(std.gl* self)
    {
        return self;
    }

    internal static unsafe void SetFunctionImpl(std.gl* self, std.ii* _Ptr)
    {
        *(std.ii**)((long)self + 0x24) = _Ptr;
    }

    internal static unsafe void* GetFunctionSpace(std.ij* self)
    {
        return self;
    }

    internal static unsafe void SetFunctionImpl(std.ij* self, std.jh* _Ptr)
    {
        *(std.jh**)((long)self + 0x24) = _Ptr;
    }

    internal static unsafe std.jh* GetFunctionImpl(std.ij* self)
    {
        return *(std.jh**)((long)self + 0x24);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionEmpty(std.ij* self)
    {
        return (byte)(((ulong)(*(std.jh**)((long)self + 0x24)) == 0u) ? 1u : 0u) != 0u;
    }

    /// <summary>
    /// Advances the node pointer held at offset 0 through IncrementTreeIterator, which reads the
    /// same layout through a pointer cast, and returns self for chaining.
    /// </summary>
    internal static unsafe std.ji* Increment(std.ji* self)
    {
        IncrementTreeIterator((std.kh*)self);
        return self;
    }

    internal static unsafe std.jj* GetNodeValue(std.ji* self)
    {
        // The node pointer is read from offset 0 of self, and the stored value starts 16 bytes
        // into that node, the same offset GetStoredValue uses.
        return (std.jj*)((long)*(std.kc**)((long)self + 0) + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqual(std.ef* self, std.ef* _Right)
    {
        // Iterators compare by node address only, so two iterators are unequal exactly when they
        // hold different nodes; AreEqual returns the opposite answer.
        return !(*(std.kc**)((long)self + 0) == *(std.kc**)((long)_Right + 0));
    }

    internal static unsafe uint GetTreeSize(std.eo* self)
    {
        // Element count at offset 4 of the tree object, next to the head node pointer at offset 0.
        return *(uint*)((long)self + 0x04);
    }

    /// <summary>
    /// The end position is the head node itself, read from offset 0, rather than a node that holds
    /// a value.
    /// </summary>
    internal static unsafe std.ji* GetTreeEnd(std.eo* self, std.ji* result)
    {
        *(std.kc**)((long)result + 0) = *(std.kc**)((long)self + 0);
        return result;
    }

    /// <summary>
    /// Destroys every element from first (offset 0) up to last (offset 4), then sets last equal to
    /// first. The size becomes 0, while the block and the end pointer at offset 8 stay for reuse.
    /// </summary>
    internal static unsafe void ClearJsonArray(std.ik* self)
    {
        nlohmann.gi* current;
        nlohmann.gi* last;
        last = *(nlohmann.gi**)((long)self + 0x04);
        current = *(nlohmann.gi**)((long)self + 0);
        if (current != last)
        {
            do
            {
                // Each element is 9 bytes: a type byte at offset 0 tells DestroyJsonValue how to
                // release the payload that starts at offset 1.
                DestroyJsonValue((nlohmann.gi.json_value*)((long)current + 1L), (nlohmann.detail.value_t)(*(byte*)((long)current + 0)));
                // A step of 9 keeps the cursor on element boundaries, so it meets last exactly as
                // long as last - first stays a multiple of 9.
                current = (nlohmann.gi*)((long)current + (long)9L);
            }while (current != last);
        }

        *(nlohmann.gi**)((long)self + 0x04) = *(nlohmann.gi**)((long)self + 0x0);
    }

    /// <summary>
    /// Destroys the final element at last - 9 and moves last back by 9. The array must not be
    /// empty: with first equal to last, this would reach the 9 bytes before first.
    /// </summary>
    internal static unsafe void PopBackJson(std.ik* self)
    {
        nlohmann.gi* last = (nlohmann.gi*)((long)*(nlohmann.gi**)((long)self + 0x04) - 9);
        DestroyJsonValue((nlohmann.gi.json_value*)((long)last + 1L), (nlohmann.detail.value_t)(*(byte*)((long)last + 0)));
        *(nlohmann.gi**)((long)self + 0x04) = (nlohmann.gi*)((long)*(nlohmann.gi**)((long)self + 0x04) + -9);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsJsonArrayEmpty(std.ik* self)
    {
        // Empty exactly when the first and last pointers coincide, whatever the capacity.
        return *(nlohmann.gi**)((long)self + 0) == *(nlohmann.gi**)((long)self + 0x04);
    }

    internal static unsafe uint GetJsonArraySize(std.ik* self)
    {
        // Divides the byte distance by the 9-byte element size: first 0x1000 and last 0x101B give
        // 27 / 9 = 3 elements.
        return (uint)(((long)*(nlohmann.gi**)((long)self + 0x04) - (long)*(nlohmann.gi**)((long)self + 0)) / 9);
    }

    internal static unsafe std.df* GetJsonArrayEnd(std.ik* self, std.df* result)
    {
        *(nlohmann.gi**)((long)result + 0) = *(nlohmann.gi**)((long)self + 0x04);
        return result;
    }

    internal static unsafe std.df* GetJsonArrayBegin(std.ik* self, std.df* result)
    {
        *(nlohmann.gi**)((long)result + 0) = *(nlohmann.gi**)((long)self + 0);
        return result;
    }

    /// <summary>
    /// Delegates to TidyJsonArray, which destroys the elements, frees the block and nulls the
    /// pointers.
    /// </summary>
    internal static unsafe void DestroyJsonArray(std.ik* self)
    {
        TidyJsonArray(self);
    }

    /// <summary>
    /// Nulls all three pointers, giving an empty array with no block; TidyJsonArray treats a null
    /// first pointer as nothing to free.
    /// </summary>
    internal static unsafe std.ik* InitJsonArray(std.ik* self)
    {
        *(nlohmann.gi**)((long)self + 0) = null;
        *(nlohmann.gi**)((long)self + 0x04) = null;
        *(nlohmann.gi**)((long)self + 0x08) = null;
        return self;
    }

    internal static unsafe void DeallocateStrings(std.jm* _Al, std.fs* _Ptr, uint _Count)
    {
        // Same pattern with a per-element figure of 24, matching AllocateStrings and FreeStrings.
        Deallocate(_Ptr, _Count, 24u);
    }

    internal static unsafe std.jm* GetStringAllocator(std.jm* self)
    {
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsJsonObject(nlohmann.gi* self)
    {
        // Tests only the type byte at offset 0 against 1; the payload is not examined.
        return *(byte*)((long)self + 0) == 1;
    }

    internal static unsafe std.ic* GetStringStorage(std.hy* self)
    {
        return (std.ic*)self;
    }

    internal static unsafe std.iq* GetCharAllocator(std.hy* self)
    {
        return (std.iq*)self;
    }

    internal static unsafe std.iq* GetCharAllocatorConst(std.hy* self)
    {
        return (std.iq*)self;
    }

    /// <summary>
    /// Stores _Parg at offset 0; _Pstring is not recorded anywhere.
    /// </summary>
    internal static unsafe std.da* InitStringIterator(std.da* self, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(sbyte**)((long)self + 0x0) = _Parg;
        return self;
    }

    /// <summary>
    /// Returns self without reading _Al, so no state is copied.
    /// </summary>
    internal static unsafe std.ju* CopyCharAllocator(std.ju* self, std.ju* _Al)
    {
        return self;
    }

    /// <summary>
    /// Frees _Count single-byte elements via Deallocate, pairing with AllocateChars, which requests
    /// the same element size of 1.
    /// </summary>
    internal static unsafe void DeallocateChars(std.iq* self, sbyte* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 1u);
    }

    internal static unsafe sbyte* GetAddress(std.iq* self, sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe uint* GetReservePtrConst(std.hu* self)
    {
        return (uint*)((long)self + 0x14);
    }

    /// <summary>
    /// The buffer overlaps the object from offset 0, where the inline bytes begin when the word at
    /// 0x14 is below 16.
    /// </summary>
    internal static unsafe std.ic._Bxty* GetBuffer(std.hu* self)
    {
        return (std.ic._Bxty*)self;
    }

    internal static unsafe std.ic* GetStringStorageConst(std.hu* self)
    {
        return (std.ic*)self;
    }

    /// <summary>
    /// Reports whether _Ptr falls inside the stored bytes: at or after the data start and before
    /// data + size (offset 0x10). A null _Ptr returns false at once. With size 5, the byte at data
    /// + 5, just past the content, counts as outside.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsInsideString(std.fs* self, sbyte* _Ptr)
    {
        if (_Ptr != null)
        {
            sbyte* start;
            sbyte* data;
            uint capacity;
            capacity = (uint)(*(uint*)((long)self + 0x14));
            // Makes the same inline-versus-pointer choice as GetStringBegin; the start is computed
            // a second time below with the same result.
            if (16u <= capacity)
            {
                data = *(sbyte**)((long)self + 0);
            }
            else
            {
                data = (sbyte*)self;
            }

            if ((ulong)(_Ptr) >= (ulong)(data))
            {
                if (16u <= capacity)
                {
                    start = *(sbyte**)((long)self + 0);
                }
                else
                {
                    start = (sbyte*)self;
                }

                if ((ulong)((long)start + *(uint*)((long)self + 0x10)) > (ulong)(_Ptr))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the smaller of _Size and the bytes left after _Off: size 10, _Off 3 and _Size
    /// uint.MaxValue give 7, while _Size 4 gives 4. _Off is expected to be no greater than the size
    /// at 0x10, because the subtraction is unsigned.
    /// </summary>
    internal static unsafe uint ClampSize(std.fs* self, uint _Off, uint _Size)
    {
        uint remaining = (uint)(*(uint*)((long)self + 0x10)) - _Off;
        uint result;
        if (_Size > remaining)
        {
            result = remaining;
        }
        else
        {
            result = _Size;
        }

        return result;
    }

    /// <summary>
    /// A fixed limit that does not depend on self.
    /// </summary>
    internal static unsafe uint GetMaxSize(std.fs* self)
    {
        return 4294967294u;
    }

    /// <summary>
    /// Skips Assign when self and _Right are the same object and returns self either way.
    /// AssignString, by contrast, makes no such check and returns Assign's result.
    /// </summary>
    internal static unsafe std.fs* CopyAssignString(std.fs* self, std.fs* _Right)
    {
        if (self != _Right)
        {
            Assign(self, _Right, 0u, uint.MaxValue);
        }

        return self;
    }

    internal static unsafe sbyte* Unfancy(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe void FreeObject(std.ix* self, nlohmann.iy* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 14u);
    }

    internal static unsafe void FreeArray(std.ja* self, std.ik* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 12u);
    }

    internal static unsafe void FreeBinary(std.jc* self, std.jd* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 8u);
    }

    /// <summary>
    /// Reads the element pointer that the iterator holds at offset 0.
    /// </summary>
    internal static unsafe nlohmann.gi* GetJsonPointer(std.df* self)
    {
        return *(nlohmann.gi**)((long)self + 0);
    }

    internal static unsafe std.df* InitJsonIterator(std.df* self, nlohmann.gi* _Parg, std._Container_base0* _Pvector)
    {
        *(nlohmann.gi**)((long)self + 0x0) = _Parg;
        return self;
    }

    /// <summary>
    /// Offset 8 holds the end of the allocated block, the bound GetJsonArrayCapacity and
    /// CalculateGrowth measure against.
    /// </summary>
    internal static unsafe nlohmann.gi** GetEndPtr(std.je* self)
    {
        return (nlohmann.gi**)((long)self + 0x08);
    }

    internal static unsafe nlohmann.gi** GetLastPtr(std.je* self)
    {
        return (nlohmann.gi**)((long)self + 0x04);
    }

    internal static unsafe nlohmann.gi** GetLastPtrConst(std.je* self)
    {
        return (nlohmann.gi**)((long)self + 0x04);
    }

    internal static unsafe nlohmann.gi** GetFirstPtrConst(std.je* self)
    {
        return (nlohmann.gi**)((long)self + 0x0);
    }

    /// <summary>
    /// Returns self reinterpreted; the value part and the allocator part both begin at offset 0.
    /// </summary>
    internal static unsafe std.jz* GetVectorVal(std.je* self)
    {
        return (std.jz*)self;
    }

    internal static unsafe std.ka* GetJsonAllocator(std.je* self)
    {
        return (std.ka*)self;
    }

    internal static unsafe void DestroyVectorVal(std.je* self)
    {
    }

    /// <summary>
    /// Same effect as InitJsonArray: all three pointers null, no block held.
    /// </summary>
    internal static unsafe std.je* InitVectorVal(std.je* self)
    {
        *(nlohmann.gi**)((long)self + 0x0) = null;
        *(nlohmann.gi**)((long)self + 0x04) = null;
        *(nlohmann.gi**)((long)self + 0x08) = null;
        return self;
    }

    /// <summary>
    /// True when the implementation pointer at 0x24 equals self, meaning the implementation sits in
    /// the object's own storage returned by GetFunctionSpace; a null slot gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionLocal(std.ie* self)
    {
        return (byte)(((ulong)(*(std.jf**)((long)self + 0x24)) == (ulong)(self)) ? 1u : 0u) != 0u;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionLocal(std.ig* self)
    {
        return (byte)(((ulong)(*(std.jg**)((long)self + 0x24)) == (ulong)(self)) ? 1u : 0u) != 0u;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionLocal(std.gk* self)
    {
        return (byte)(((ulong)(*(std.ih**)((long)self + 0x24)) == (ulong)(self)) ? 1u : 0u) != 0u;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionLocal(std.gl* self)
    {
        return (byte)(((ulong)(*(std.ii**)((long)self + 0x24)) == (ulong)(self)) ? 1u : 0u) != 0u;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsFunctionLocal(std.ij* self)
    {
        return (byte)(((ulong)(*(std.jh**)((long)self + 0x24)) == (ulong)(self)) ? 1u : 0u) != 0u;
    }

    /// <summary>
    /// Records the node at offset 0; _Plist is not stored, so the iterator carries only the node
    /// address.
    /// </summary>
    internal static unsafe std.ji* InitTreeIterator(std.ji* self, std.kc* _Pnode, std.kd* _Plist)
    {
        *(std.kc**)((long)self + 0) = _Pnode;
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqual(std.ef* self, std.ef* _Right)
    {
        return *(std.kc**)((long)self + 0) == *(std.kc**)((long)_Right + 0);
    }

    internal static unsafe std.ef* Increment(std.ef* self)
    {
        IncrementTreeIterator((std.kh*)self);
        return self;
    }

    internal static unsafe std.jj* GetNodeValue(std.ef* self)
    {
        return (std.jj*)((long)*(std.kc**)((long)self + 0) + 16);
    }

    internal static unsafe uint* GetTreeSizePtr(std.ke* self)
    {
        return (uint*)((long)self + 0x04);
    }

    internal static unsafe uint* GetTreeSizePtrConst(std.ke* self)
    {
        return (uint*)((long)self + 0x04);
    }

    /// <summary>
    /// Head pointer at offset 0. The head node's own links hold the leftmost node (offset 0), the
    /// root (offset 4) and the rightmost node (offset 8), as GetLeftmostPtr, GetRootPtr and
    /// GetRightmostPtr read them.
    /// </summary>
    internal static unsafe std.kc** GetTreeHeadPtr(std.ke* self)
    {
        return (std.kc**)self;
    }

    internal static unsafe std.kd* GetTreeContainer(std.ke* self)
    {
        return (std.kd*)self;
    }

    /// <summary>
    /// Adds 4 to the head node address, which is that node's parent link slot; for the head, this
    /// slot holds the root.
    /// </summary>
    internal static unsafe std.kc** GetRootPtr(std.eo* self)
    {
        return (std.kc**)((long)*(std.kc**)((long)self + 0) + 4);
    }

    internal static unsafe std.kc** GetRightmostPtr(std.eo* self)
    {
        return (std.kc**)((long)*(std.kc**)((long)self + 0) + 8);
    }

    /// <summary>
    /// The head node's left link sits at its offset 0, so the head address itself, cast, is the
    /// address of that link.
    /// </summary>
    internal static unsafe std.kc** GetLeftmostPtr(std.eo* self)
    {
        return (std.kc**)*(std.kc**)((long)self + 0);
    }

    /// <summary>
    /// Destroys and frees every node at and below _Rootnode. Right subtrees are erased by recursion
    /// and left children by the loop, so recursion depth follows right links only. A node whose
    /// byte at offset 13 is nonzero ends a branch and is not freed. The size word and the head
    /// links are left as they were, for the caller to reset.
    /// </summary>
    internal static unsafe void EraseSubtree(std.eo* self, std.kc* _Rootnode)
    {
        std.kc* next;
        next = _Rootnode;
        // A starting node with the flag at 13 already set is treated as empty, and nothing is
        // freed.
        if (*(sbyte*)((long)_Rootnode + 13) == 0)
        {
            do
            {
                EraseSubtree(self, *(std.kc**)((long)next + 8));
                // The left link is read into next before the node is freed, because the node's
                // memory must not be read after Deallocate.
                next = *(std.kc**)((long)next + 0);
                // The value stored 16 bytes into the node is destroyed before the 52-byte node
                // that holds it is released.
                DestroyPair(((std.jj*)((long)_Rootnode + 16)), 0u);
                Deallocate(_Rootnode, 1u, 52u);
                _Rootnode = next;
            }while (*(sbyte*)((long)next + 13) == 0);
        }
    }

    /// <summary>
    /// Stores the result of CreateJsonBinary(value) as a 32-bit integer in the first four payload
    /// bytes; the next three pointer overloads do the same with CreateJsonArray, CreateJsonObject
    /// and CreateJsonString.
    /// </summary>
    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, nlohmann.iy* value)
    {
        *(int*)((long)self + 0) = CreateJsonBinary(value);
        return self;
    }

    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, std.ik* value)
    {
        *(int*)((long)self + 0) = CreateJsonArray(value);
        return self;
    }

    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, std.jd* value)
    {
        *(int*)((long)self + 0) = CreateJsonObject(value);
        return self;
    }

    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, std.fs* value)
    {
        *(int*)((long)self + 0) = CreateJsonString(value);
        return self;
    }

    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, double v)
    {
        *(double*)((long)self + 0) = v;
        return self;
    }

    /// <summary>
    /// Stores the 64 bits unchanged as a long, so ulong.MaxValue lands as -1 and reads back intact
    /// only through an unsigned view.
    /// </summary>
    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, ulong v)
    {
        *(long*)((long)self + 0) = (long)(v);
        return self;
    }

    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, long v)
    {
        *(long*)((long)self + 0) = v;
        return self;
    }

    /// <summary>
    /// Writes a single byte; the rest of the payload keeps whatever it held before.
    /// </summary>
    internal static unsafe nlohmann.gi.json_value* InitJsonValue(nlohmann.gi.json_value* self, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool v)
    {
        *(bool*)((long)self + 0) = v;
        return self;
    }

    internal static unsafe void OrphanRange(std.ik* self, nlohmann.gi* first, nlohmann.gi* last)
    {
    }

    /// <summary>
    /// Destroys every element and frees the whole block, then nulls first, last and end. A null
    /// first pointer, as left by InitJsonArray, means no block is held, and the call does nothing.
    /// </summary>
    internal static unsafe void TidyJsonArray(std.ik* self)
    {
        nlohmann.gi* current;
        nlohmann.gi* first = *(nlohmann.gi**)((long)self + 0);
        if (first != null)
        {
            nlohmann.gi* last;
            current = first;
            last = *(nlohmann.gi**)((long)self + 0x04);
            if (current != last)
            {
                do
                {
                    DestroyJsonValue((nlohmann.gi.json_value*)((long)current + 1L), (nlohmann.detail.value_t)(*(byte*)((long)current + 0)));
                    current = (nlohmann.gi*)((long)current + (long)9L);
                }while (current != last);
            }

            first = *(nlohmann.gi**)((long)self + 0);
            // The count passed is the capacity, (end - first) / 9, not the size, so the whole
            // block is released: first 0x2000 and end 0x2036 give 54 / 9 = 6.
            Deallocate(first, (uint)(((long)*(nlohmann.gi**)((long)self + 0x08) - (long)first) / 9), 9u);
            *(nlohmann.gi**)((long)self + 0) = null;
            *(nlohmann.gi**)((long)self + 0x04) = null;
            *(nlohmann.gi**)((long)self + 0x08) = null;
        }
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsInsideJsonArray(std.ik* self, nlohmann.gi* _Ptr)
    {
        int inside;
        // Covers live elements only, first <= _Ptr < last, so a pointer into the unused capacity
        // between last and end returns false.
        if (((ulong)(_Ptr) < (ulong)(*(nlohmann.gi**)((long)self + 0x04))) && ((ulong)(*(nlohmann.gi**)((long)self + 0)) <= (ulong)(_Ptr)))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }

        return (inside) != 0;
    }

    /// <summary>
    /// Destroys the elements in [_First, _Last) without moving any array pointer, so the caller
    /// must keep last in step. Equal bounds destroy nothing.
    /// </summary>
    internal static unsafe void DestroyJsonRange(std.ik* self, nlohmann.gi* _First, nlohmann.gi* _Last)
    {
        nlohmann.gi* current;
        current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyJsonValue((nlohmann.gi.json_value*)((long)current + 1L), (nlohmann.detail.value_t)(*(byte*)((long)current + 0)));
                current = (nlohmann.gi*)((long)current + (long)9L);
            }while (current != _Last);
        }
    }

    internal static unsafe uint GetJsonArrayMaxSize(std.ik* self)
    {
        // The same fixed limit as GetJsonMaxSize, and the cap CalculateGrowth checks against.
        return 477218588u;
    }

    internal static unsafe uint GetJsonArrayCapacity(std.ik* self)
    {
        // Computes (end - first) / 9, the element count the block can hold, including the slots
        // past last.
        return (uint)(((long)*(nlohmann.gi**)((long)self + 0x08) - (long)*(nlohmann.gi**)((long)self + 0)) / 9);
    }

    internal static unsafe void FreeStrings(std.jm* self, std.fs* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 24u);
    }

    internal static unsafe std.ic* GetStringStorageConst(std.hy* self)
    {
        return (std.ic*)self;
    }

    internal static unsafe std.dm* InitStringIterator(std.dm* self, sbyte* _Parg, std._Container_base0* _Pstring)
    {
        *(sbyte**)((long)self + 0x0) = _Parg;
        return self;
    }

    /// <summary>
    /// Ignores both arguments and returns the largest uint.
    /// </summary>
    internal static unsafe uint GetCharMaxSize(std.iq* self, std._Nil unused)
    {
        return uint.MaxValue;
    }

    /// <summary>
    /// Requests _Count one-byte elements from Allocate; release them with DeallocateChars.
    /// </summary>
    internal static unsafe sbyte* AllocateChars(std.iq* self, uint _Count)
    {
        return (sbyte*)Allocate(_Count, 1u, true);
    }

    internal static unsafe void ReleaseStringVal(std.hu* self, std.iq* _Al)
    {
    }

    internal static unsafe std.fs* AssignString(std.fs* self, std.fs* _Right)
    {
        return Assign(self, _Right, 0u, uint.MaxValue);
    }

    /// <summary>
    /// Returns self without reading other, so assignment copies nothing.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.jv* AssignAllocator(std.jv* self, std.jv* other)
    {
        return self;
    }

    internal static unsafe void DeallocateChars(std.ju* self, sbyte* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 1u);
    }

    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.ju* AssignAllocator(std.ju* self, std.ju* other)
    {
        return self;
    }

    internal static unsafe std.jz* GetVectorVal(std.ki* self)
    {
        return (std.jz*)self;
    }

    internal static unsafe std.ka* GetJsonAllocator(std.ki* self)
    {
        return (std.ka*)self;
    }

    internal static unsafe nlohmann.gi* GetJsonPointer(std.ei* self)
    {
        return *(nlohmann.gi**)((long)self + 0);
    }

    internal static unsafe std.ei* InitJsonIterator(std.ei* self, nlohmann.gi* _Parg, std._Container_base0* _Pvector)
    {
        *(nlohmann.gi**)((long)self + 0x0) = _Parg;
        return self;
    }

    /// <summary>
    /// Moves the held pointer back by _Off whole 9-byte elements: _Off 1 from 0x1012 gives 0x1009.
    /// </summary>
    internal static unsafe std.df* RetreatJsonIterator(std.df* self, int _Off)
    {
        *(nlohmann.gi**)((long)self + 0) = (nlohmann.gi*)((long)*(nlohmann.gi**)((long)self + 0) + _Off * -9);
        return self;
    }

    internal static unsafe uint GetJsonMaxSize(std.ka* self, std._Nil unused)
    {
        return 477218588u;
    }

    internal static unsafe void DeallocateJson(std.ka* self, nlohmann.gi* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 9u);
    }

    /// <summary>
    /// Requests _Count 9-byte elements, the same element size DeallocateJson and TidyJsonArray use
    /// to free them.
    /// </summary>
    internal static unsafe nlohmann.gi* AllocateJson(std.ka* self, uint _Count)
    {
        return (nlohmann.gi*)Allocate(_Count, 9u, true);
    }

    internal static unsafe nlohmann.gi** GetEndPtrConst(std.je* self)
    {
        return (nlohmann.gi**)((long)self + 0x08);
    }

    internal static unsafe std.jz* GetVectorValConst(std.je* self)
    {
        return (std.jz*)self;
    }

    internal static unsafe std.ka* GetJsonAllocatorConst(std.je* self)
    {
        return (std.ka*)self;
    }

    internal static unsafe void* GetFunctionSpaceConst(std.ie* self)
    {
        return self;
    }

    internal static unsafe void* GetFunctionSpaceConst(std.ig* self)
    {
        return self;
    }

    internal static unsafe void* GetFunctionSpaceConst(std.gk* self)
    {
        return self;
    }

    internal static unsafe void* GetFunctionSpaceConst(std.gl* self)
    {
        return self;
    }

    internal static unsafe void* GetFunctionSpaceConst(std.ij* self)
    {
        return self;
    }

    internal static unsafe std.kk* GetTreeVal(std.kj* self)
    {
        return (std.kk*)self;
    }

    internal static unsafe std.kd* GetTreeContainer(std.kk* self)
    {
        return (std.kd*)self;
    }

    internal static unsafe std.ef* InitTreeIterator(std.ef* self, std.kc* _Pnode, std.kd* _Plist)
    {
        *(std.kc**)((long)self + 0) = _Pnode;
        return self;
    }

    internal static unsafe std.jj* GetNodeValue(std.kc* _Pnode)
    {
        return (std.jj*)((long)_Pnode + 16L);
    }

    internal static unsafe void DeallocateNodes(std.kl* self, std.kc* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 52u);
    }

    internal static unsafe std.kc** GetTreeHeadPtrConst(std.ke* self)
    {
        return (std.kc**)self;
    }

    internal static unsafe std.kd* GetTreeContainerConst(std.ke* self)
    {
        return (std.kd*)self;
    }

    internal static unsafe std.kl* GetNodeAllocator(std.ke* self)
    {
        return (std.kl*)self;
    }

    internal static unsafe std.jj* GetStoredValue(std.kc* _Pnode)
    {
        return (std.jj*)((long)_Pnode + 16L);
    }

    /// <summary>
    /// Node links sit at offset 0 (left), 4 (parent) and 8 (right); GetRightLink, GetParentLink and
    /// GetLeftLink return the same addresses.
    /// </summary>
    internal static unsafe std.kc** GetRightPtr(std.kc* _Pnode)
    {
        return (std.kc**)((long)_Pnode + 8L);
    }

    internal static unsafe std.kc** GetParentPtr(std.kc* _Pnode)
    {
        return (std.kc**)((long)_Pnode + 4L);
    }

    internal static unsafe std.kc** GetLeftPtr(std.kc* _Pnode)
    {
        return (std.kc**)_Pnode;
    }

    /// <summary>
    /// The byte at offset 13 is the flag EraseSubtree tests to stop a branch; GetIsNilFlag returns
    /// the same address.
    /// </summary>
    internal static unsafe sbyte* GetIsNilPtr(std.kc* _Pnode)
    {
        return (sbyte*)((long)_Pnode + 13L);
    }

    /// <summary>
    /// Proposes a new capacity of one and a half times the current one, but never less than _Count.
    /// Capacity 10 gives 15, and with _Count 20 the result is 20. If adding half would pass
    /// 477218588, grown is set to 0, so _Count is returned instead.
    /// </summary>
    internal static unsafe uint CalculateGrowth(std.ik* self, uint _Count)
    {
        uint newCapacity;
        uint grown;
        uint oldCapacity;
        uint half;
        uint result;
        oldCapacity = (uint)(((long)*(nlohmann.gi**)((long)self + 0x08) - (long)*(nlohmann.gi**)((long)self + 0)) / 9);
        half = oldCapacity >> 1;
        // Subtracts from the limit rather than adding to the capacity, so half + oldCapacity is
        // only formed once it is known to stay within the limit.
        if (477218588u - half < oldCapacity)
        {
            grown = 0u;
        }
        else
        {
            grown = half + oldCapacity;
        }

        newCapacity = grown;
        if (grown >= _Count)
        {
            result = newCapacity;
        }
        else
        {
            result = _Count;
        }

        newCapacity = result;
        return newCapacity;
    }

    internal static unsafe uint GetUnusedCapacity(std.ik* self)
    {
        // Counts the free slots between last and end: (end - last) / 9.
        return (uint)(((long)*(nlohmann.gi**)((long)self + 0x08) - (long)*(nlohmann.gi**)((long)self + 0x04)) / 9);
    }

    /// <summary>
    /// Requests _Count elements of 24 bytes, matching the 24 used by DeallocateStrings and
    /// FreeStrings.
    /// </summary>
    internal static unsafe std.fs* AllocateStrings(std.jm* self, uint _Count)
    {
        return (std.fs*)Allocate(_Count, 24u, true);
    }

    internal static unsafe uint GetCharMaxSize(std.ju* _Al)
    {
        return uint.MaxValue;
    }

    internal static unsafe sbyte* AllocateChars(std.ju* self, uint _Count)
    {
        return (sbyte*)Allocate(_Count, 1u, true);
    }

    internal static unsafe std.kh* InitTreeIterator(std.kh* self, std.kc* _Pnode, std.kd* _Plist)
    {
        *(std.kc**)((long)self + 0) = _Pnode;
        return self;
    }

    internal static unsafe std.jz* GetVectorValConst(std.ki* self)
    {
        return (std.jz*)self;
    }

    internal static unsafe std.ka* GetJsonAllocatorConst(std.ki* self)
    {
        return (std.ka*)self;
    }

    /// <summary>
    /// Moves the held pointer by _Off whole 9-byte elements, and a negative _Off moves back: _Off 2
    /// from 0x1000 gives 0x1012.
    /// </summary>
    internal static unsafe std.df* AdvanceJsonIterator(std.df* self, int _Off)
    {
        *(nlohmann.gi**)((long)self + 0) = (nlohmann.gi*)((long)*(nlohmann.gi**)((long)self + 0) + _Off * 9);
        return self;
    }

    internal static unsafe std.kk* GetTreeValConst(std.kj* self)
    {
        return (std.kk*)self;
    }

    internal static unsafe std.kd* GetTreeContainerConst(std.kk* self)
    {
        return (std.kd*)self;
    }

    internal static unsafe std.kl* GetNodeAllocator(std.kk* self)
    {
        return (std.kl*)self;
    }

    internal static unsafe std.kc** GetRightLink(std.kc* _Pnode)
    {
        return (std.kc**)((long)_Pnode + 8L);
    }

    internal static unsafe std.kc** GetParentLink(std.kc* _Pnode)
    {
        return (std.kc**)((long)_Pnode + 4L);
    }

    internal static unsafe std.kc** GetLeftLink(std.kc* _Pnode)
    {
        return (std.kc**)_Pnode;
    }

    internal static unsafe sbyte* GetIsNilFlag(std.kc* _Pnode)
    {
        return (sbyte*)((long)_Pnode + 13L);
    }

    /// <summary>
    /// Frees nodes with the 52-byte element figure, the same one EraseSubtree uses per node.
    /// </summary>
    internal static unsafe void DeallocateNodes(std.km* self, std.kc* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 52u);
    }

    internal static unsafe uint GetJsonMaxSize(std.ko* _Al)
    {
        return 477218588u;
    }

    internal static unsafe nlohmann.gi* AllocateJson(std.ko* self, uint _Count)
    {
        return (nlohmann.gi*)Allocate(_Count, 9u, true);
    }

    internal static unsafe void DeallocateJson(std.ko* self, nlohmann.gi* _Ptr, uint _Count)
    {
        Deallocate(_Ptr, _Count, 9u);
    }

    internal static unsafe uint GetCharMaxSizeConst(std.ju* self)
    {
        return uint.MaxValue;
    }

    internal static unsafe std.ei* AdvanceJsonIterator(std.ei* self, int _Off)
    {
        *(nlohmann.gi**)((long)self + 0) = (nlohmann.gi*)((long)*(nlohmann.gi**)((long)self + 0) + _Off * 9);
        return self;
    }

    internal static unsafe uint GetJsonMaxSizeConst(std.ko* self)
    {
        return 477218588u;
    }

    internal static void Noop()
    {
    }

    /// <summary>
    /// The text begins 21 bytes into the object; the address is returned without reading or copying
    /// anything.
    /// </summary>
    internal static unsafe sbyte* GetArrayText(a.ks* _Array)
    {
        return (sbyte*)((long)_Array + 21L);
    }

    /// <summary>
    /// Returns the argument unchanged; the std.fs* overload below does the same.
    /// </summary>
    internal static unsafe sbyte* Forward(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.fs* Forward(std.fs* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Forwards to the fuller ReadDateTime overload with true and a default-initialized format
    /// value, and returns its result.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadDateTime(nlohmann.gi* j, sbyte* name, _SYSTEMTIME* value)
    {
        return ReadDateTime(j, name, value, true, default(ls.DateTimeFormat));
    }

    /// <summary>
    /// Each of these ReadString overloads forwards to its fuller form with true as the extra
    /// argument and returns that result.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadString(nlohmann.gi* j, sbyte* name, a.kv* str)
    {
        return ReadString(j, name, str, true);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadString(nlohmann.gi* j, sbyte* name, a.kw* str)
    {
        return ReadString(j, name, str, true);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadString(nlohmann.gi* j, sbyte* name, a.kx* str)
    {
        return ReadString(j, name, str, true);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadString(nlohmann.gi* j, sbyte* name, a.ky* str)
    {
        return ReadString(j, name, str, true);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadString(nlohmann.gi* j, sbyte* name, a.kz* str)
    {
        return ReadString(j, name, str, true);
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReadString(nlohmann.gi* j, sbyte* name, a.la* str)
    {
        return ReadString(j, name, str, true);
    }
}
