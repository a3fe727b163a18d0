/*
 * Mirrors a MAPI property value as a 16-byte explicit-layout struct: a 32-bit tag, padding, then
 * one 8-byte union at offset 8 read as integer, boolean, pointer or string.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    [StructLayout(LayoutKind.Explicit, Size = 16)]
	internal struct SPropValue
	{	
		[FieldOffset(0)] public uint	ulPropTag;
		[FieldOffset(4)] public Int32	dwAlignPad;
		[FieldOffset(8)] public Int16	i;
		[FieldOffset(8)] public Int32	l;
		[FieldOffset(8)] public uint	ul;
		[FieldOffset(8)] public Int64	value;
		[FieldOffset(8)] public IntPtr	ptr;
		[FieldOffset(8)] public Int64	Value;
		[FieldOffset(8)] public ushort	b;

		/// <summary>
		/// Both string getters dereference the union's pointer, so they only read sensibly when the
		/// tag holds an 8-bit or Unicode string type.
		/// </summary>
		public string	lpszA{get{ return Marshal.PtrToStringAnsi(this.ptr);}} 
		public string	lpszW{get{ return Marshal.PtrToStringUni(this.ptr);}}
	}
}
