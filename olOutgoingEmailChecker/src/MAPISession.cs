using System;
using System.Runtime.InteropServices;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    /// <summary>
    /// The MAPI session, reached from an item's MAPIOBJECT on the Exchange paths. Only
    /// OpenAddressBook is called; the slots before it keep the vtable order.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [Guid("00020300-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMAPISession
    {
        int GetLastError(int hResult, uint ulFlags, out IntPtr lppMAPIError);

        int GetMsgStoresTable(uint ulFlags, out IntPtr lppTable);

        int OpenMsgStore(uint ulUIParam, uint cbEntryID, IntPtr lpEntryID, IntPtr lpInterface, uint ulFlags, out IntPtr lppMDB);

        int OpenAddressBook(uint ulUIParam, IntPtr lpInterface, uint ulFlags, out IntPtr lppAdrBook);
    }

    /// <summary>
    /// The MAPI address book. The IMAPIProp slots come first, then the address book's own, in the
    /// native order.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [Guid("00020309-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAddrBook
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

        int OpenEntry(uint cbEntryID, IntPtr lpEntryID, IntPtr lpInterface, uint ulFlags, out uint lpulObjType, out IntPtr lppUnk);

        int CompareEntryIDs(uint cbEntryID1, IntPtr lpEntryID1, uint cbEntryID2, IntPtr lpEntryID2, uint ulFlags, out uint lpulResult);

        int Advise(uint cbEntryID, IntPtr lpEntryID, uint ulEventMask, IntPtr lpAdviseSink, out uint lpulConnection);

        int Unadvise(uint ulConnection);

        int CreateOneOff(IntPtr lpszName, IntPtr lpszAdrType, IntPtr lpszAddress, uint ulFlags, out uint lpcbEntryID, out IntPtr lppEntryID);

        int NewEntry(uint ulUIParam, uint ulFlags, uint cbEIDContainer, IntPtr lpEIDContainer, uint cbEIDNewEntryTpl, IntPtr lpEIDNewEntryTpl, out uint lpcbEIDNewEntry, out IntPtr lppEIDNewEntry);

        int ResolveName(uint ulUIParam, uint ulFlags, string lpszNewEntryTitle, IntPtr lpAdrList);

        int Address(out uint lpulUIParam, IntPtr lpAdrParms, out IntPtr lppAdrList);
    }

    /// <summary>
    /// The address-book property tags, with the values of the MAPI.PR_* constants.
    /// </summary>
    [ComVisible(false)]
    public enum PropertyTags
    {
        PR_ENTRYID = 0x0FFF0102,
        PR_DISPLAY_NAME_A = 0x3001001E,
        PR_DISPLAY_NAME_W = 0x3001001F,
        PR_ADDRTYPE_A = 0x3002001E,
        PR_ADDRTYPE_W = 0x3002001F,
        PR_EMAIL_ADDRESS_A = 0x3003001E,
        PR_EMAIL_ADDRESS_W = 0x3003001F,
        PR_DISPLAY_TYPE = 0x39000003,
        PR_RECIPIENT_TYPE = 0x0C150003,
    }

    [ComVisible(false)]
    public enum eOpenAddressBookFlags
    {
        AB_NO_DIALOG = 0x00000001,
    }
}
