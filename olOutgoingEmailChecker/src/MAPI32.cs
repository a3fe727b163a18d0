/*
 * Declares the COM interop types for Extended MAPI property access and addressing: an IMAPIProp
 * interface bound by its interface ID, plus structs that mirror the native address-list and
 * address-dialog parameter layouts in sequential order. Callers pass raw native pointers through
 * these types, and nothing here allocates or frees that memory.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    /// <summary>
    /// Members must stay in the native vtable order after IUnknown, because an IUnknown-based
    /// interface binds methods by slot position; reordering one would invoke a different native
    /// method.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [Guid("00020303-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMAPIProp
    {
        int GetLastError(int hResult, uint ulFlags, out IntPtr lppMAPIError);

        int SaveChanges(uint ulFlags);

        int GetProps(IntPtr lpPropTagArray, uint ulFlags, out uint lpcValues, out IntPtr lppPropArray);

        int GetPropList(uint ulFlags, out IntPtr lppPropTagArray);

        int OpenProperty(uint ulPropTag, ref Guid lpiid, uint ulInterfaceOptions, uint ulFlags, out IntPtr lppUnk);

        int SetProps(uint cValues, IntPtr lpPropArray, out IntPtr lppProblems);

        int DeleteProps(IntPtr lpPropTagArray, out IntPtr lppProblems);

        int CopyTo(uint ciidExclude, ref Guid rgiidExclude, IntPtr lpExcludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems);

        int CopyProps(IntPtr lpIncludeProps, uint ulUIParam, IntPtr lpProgress, ref Guid lpInterface, IntPtr lpDestObj, uint ulFlags, out IntPtr lppProblems);

        int GetNamesFromIDs(out IntPtr lppPropTags, ref Guid lpPropSetGuid, uint ulFlags, out uint lpcPropNames, out IntPtr lpppPropNames);

        int GetIDsFromNames(uint cPropNames, ref IntPtr lppPropNames, uint ulFlags, out IntPtr lppPropTags);
    }

    [ComVisible(false)]
    public struct ADRENTRY
    {
        public uint ulReserved;

        public uint cValues;

        /// <summary>
        /// Points to a native array of cValues property values.
        /// </summary>
        public IntPtr rgPropVals;
    }

    [ComVisible(false)]
    public struct ADRLIST
    {
        public uint cEntries;

        /// <summary>
        /// Only the first entry is declared; the remaining entries, cEntries in all, follow it
        /// contiguously in native memory.
        /// </summary>
        public ADRENTRY aEntries;
    }

    [ComVisible(false)]
    public struct ADRPARM
    {
        /// <summary>
        /// Byte length of the entry ID that lpABContEntryID points to.
        /// </summary>
        public uint cbABContEntryID;

        public IntPtr lpABContEntryID;

        public uint ulFlags;

        public IntPtr lpReserved;

        public uint ulHelpContext;

        public IntPtr lpszHelpFileName;

        public IntPtr lpfnABSDI;

        public IntPtr lpfnDismiss;

        public IntPtr lpvDismissContext;

        public IntPtr lpszCaption;

        public IntPtr lpszNewEntryTitle;

        public IntPtr lpszDestWellsTitle;

        /// <summary>
        /// Count of destination fields, matching the arrays at lppszDestTitles and lpulDestComps.
        /// </summary>
        public uint cDestFields;

        public uint nDestFieldFocus;

        public IntPtr lppszDestTitles;

        public IntPtr lpulDestComps;

        public IntPtr lpContRestriction;

        public IntPtr lpHierRestriction;
    }
}
