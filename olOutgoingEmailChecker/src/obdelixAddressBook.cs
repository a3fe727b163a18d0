/*
 * Shows an address-book dialog for picking recipients, optionally pre-filled, and gathers the
 * chosen entries into SelectedRecipients, with an SMTP address where one is found.
 * ShowRecipientsDialog clears that list, disables the active form and picks a path by the host
 * major version read at construction: Outlook's SelectNamesDialog through late binding, or
 * Extended MAPI with IAddrBook.Address and hand-built ADRLIST memory. Both paths map dialog
 * selectors to recipient types by their position in a RecipientButtonCaption list such as
 * CcBccCaptions. On the MAPI path, SetlpAddressList pre-fills the dialog, GetAddressData parses
 * its result and GetSMTPAddress10 reads Exchange proxy addresses.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;
using ObroVik.AddIns.Common;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    #region Unmanaged code
    /// <summary>
    /// Each ShowRecipientsDialog call empties SelectedRecipients before filling it, so the list
    /// reflects only the latest dialog shown through this instance.
    /// </summary>
    [ComVisible(false)]
    public class obdelixAddressBook
    {
        /// <summary>
        /// Shared selector set for a two-button dialog: the first button is captioned CC and maps
        /// to recipient type 2, the second is captioned BCC and maps to type 3. Because it is
        /// wrapped with AsReadOnly, callers cannot add, remove or reorder entries.
        /// </summary>
        public static readonly IList<RecipientButtonCaption> CcBccCaptions;
        
        /// <summary>
        /// Host major version, read once in the constructor; 12 or more selects
        /// ShowRecipientsDialog12, and anything lower selects the MAPI path.
        /// </summary>
        private int nVersion;

        /// <summary>
        /// Output of the last dialog. It is cleared at the start of each ShowRecipientsDialog call
        /// and filled only by the chosen path, so after a cancelled dialog it stays empty.
        /// </summary>
        public List<obdelixRecipient> SelectedRecipients;

        // Lists and property arrays handed to IAddrBook.ResolveName and Address must come from the
        // MAPI allocator, since MAPI frees and replaces them with MAPIFreeBuffer.
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIAllocateBuffer@8")]
        private static extern int MAPIAllocateBuffer(uint cbSize, out IntPtr lppBuffer);
        /// <summary>
        /// Frees an ADRLIST together with the property array of each of its entries; it is used
        /// here for lists built with MAPIAllocateBuffer and for lists handed back by IAddrBook.
        /// </summary>
        [DllImport("MAPI32.DLL", EntryPoint = "FreePadrlist@4")]
        private static extern void FreePadrlist(IntPtr lpAdrList);
        /// <summary>
        /// Must pair with a successful MAPI.MAPIInitialize; ShowRecipientsDialogAdw10 calls it only
        /// when initialization returned zero.
        /// </summary>
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIUninitialize@0")]
        private static extern void MAPIUninitialize();

        /// <summary>
        /// Builds the CC/BCC captions once. The order matters, because a caption's index decides
        /// which dialog selector it labels and which recipient type that selector maps back to.
        /// </summary>
        static obdelixAddressBook()
        {
            var list = new List<RecipientButtonCaption>();
            list.Add(new RecipientButtonCaption("CC", 2));
            list.Add(new RecipientButtonCaption("BCC", 3));

            CcBccCaptions = list.AsReadOnly();
        }
        /// <summary>
        /// Pairs a selector label with the recipient type it stands for. Both paths use the same
        /// value: its Caption labels a dialog button, and its RecipientType is written to, or read
        /// back from, the entries under that button.
        /// </summary>
        [ComVisible(false)]
        public struct RecipientButtonCaption
        {
            public readonly string Caption;
            public readonly uint RecipientType;
            public RecipientButtonCaption(string Caption, uint RecipientType)
            {
                this.RecipientType = RecipientType;
                this.Caption = Caption;
            }
        }
        /// <summary>
        /// Reads the host's major version once, which fixes the dialog path for this instance, and
        /// starts with an empty recipient list.
        /// </summary>
        public obdelixAddressBook()
        {
            nVersion = AddinManager.GetInstance().Module.HostMajorVersion;
            SelectedRecipients = new List<obdelixRecipient>();
        }
        /// <summary>
        /// Fills the ADRPARM that IAddrBook.Address reads. Only the addresses of the two arrays are
        /// stored, taken with UnsafeAddrOfPinnedArrayElement, so the arrays must already be pinned
        /// and must stay pinned while the dialog runs. The caption is copied to unmanaged ANSI
        /// memory here, and the caller frees lpszCaption afterwards. RecipientSelectors becomes
        /// cDestFields, so it must not exceed either array's length. An nDestFieldFocus of zero
        /// puts the focus on the first selector.
        /// </summary>
        private ADRPARM AdrParm(string sCaption, IntPtr[] rglpszDestTitles, uint[] rgulDestComps, int RecipientSelectors)
        {
            return new ADRPARM()
            {
                cbABContEntryID = 0,
                lpABContEntryID = IntPtr.Zero,
                ulFlags = 33,
                lpReserved = IntPtr.Zero,
                ulHelpContext = 0,
                lpszHelpFileName = IntPtr.Zero,
                lpfnABSDI = IntPtr.Zero,
                lpfnDismiss = IntPtr.Zero,
                lpvDismissContext = IntPtr.Zero,
                lpszCaption = Marshal.StringToHGlobalAnsi(sCaption),
                cDestFields = (uint)RecipientSelectors,
                nDestFieldFocus = 0,
                lppszDestTitles = Marshal.UnsafeAddrOfPinnedArrayElement(rglpszDestTitles, 0),
                lpulDestComps = Marshal.UnsafeAddrOfPinnedArrayElement(rgulDestComps, 0),
                lpContRestriction = IntPtr.Zero,
                lpHierRestriction = IntPtr.Zero,
            };
        }
        /// <summary>
        /// Formats the 64 bytes starting at ptr as lowercase hexadecimal, two digits per byte, so
        /// the result is always 128 characters long; for example, bytes 0A and FF become "0aff".
        /// The caller must make sure that 64 bytes are readable there. Addresses are computed
        /// through ToInt32, as everywhere else in this class.
        /// </summary>
        private string GetStringEntryID(IntPtr ptr)
        {
            string result = String.Empty;
            byte b = 0;
            for (int j = 0; j < 64; j++)
            {
                b = Marshal.ReadByte(new IntPtr(ptr.ToInt32() + j));
                result += b.ToString("x2");
            }
            return result;
        }

        /// <summary>
        /// Entry point for both paths. The active form is disabled while the modal dialog runs and
        /// is re-enabled in finally even if the chosen path throws. Exceptions that reach this
        /// method are logged, not rethrown, and result keeps whatever value the path gave it.
        /// </summary>
        public void ShowRecipientsDialog(List<obdelixRecipient> addresses, string sCaption, IList<RecipientButtonCaption> buttonCaptions, out bool result)
        {
            result = false;
            try
            {
                Form ownerForm = Form.ActiveForm;
                try
                {
                    ownerForm.Enabled = false;
                    SelectedRecipients.Clear();
                    // A host major version of 12 or above uses the object-model dialog; older
                    // hosts go through Extended MAPI directly.
                    if (nVersion >= 12)
                    {
                        ShowRecipientsDialog12(addresses, sCaption, buttonCaptions, out result);
                    }
                    else
                    {
                        ShowRecipientsDialogAdw10(addresses, sCaption, buttonCaptions, out result);
                    }
                }
                finally
                {
                    ownerForm.Enabled = true;
                }
                
            }
            catch (System.Exception ex)
            {
                AddinManager.Logger.AddException("obdelixAddressBook.ShowRecipientsDailog", ex);
            }
        }

        /// <summary>
        /// Returns the list flagged IsInitialAddressList (result is then true); that list is owned by
        /// the caller and must be released. In every other case the lists are released here and null
        /// is returned.
        /// </summary>
        private object getInitialAddressList(NameSpace ns)
        {
            // test_address_list holds the candidate that may be returned. The finally block
            // releases it unless result is true, in which case ownership passes to the caller.
            AddressLists addrLists = null;
            AddressList test_address_list = null;
            bool result = false;
            try
            {
                addrLists = ns.AddressLists;
                if (addrLists == null)
                {
                    return null;
                }

                int numAddrLists = addrLists.Count;
                // AddressLists is indexed from 1, so the loop runs from 1 to Count; with zero
                // lists nothing is found and null is returned.
                for (int i = 1; i <= numAddrLists; i++ )
                {
                    AddressList addrList = null;
                    try
                    {
                        // The first list is kept in test_address_list; a later list whose
                        // IsInitialAddressList flag is set takes its place, and the first is released.
                        if (i == 1)
                        {
                            // Example: with lists A (not flagged) and B (flagged), A is kept at i
                            // = 1 and the loop continues; at i = 2, B is flagged, so A is released
                            // and B is returned. If A were flagged, it would be returned at once.
                            test_address_list = addrLists[i];
                            if (!test_address_list.IsInitialAddressList)
                            {
                                // continue still runs the finally, where addrList is null, so the
                                // kept first list is not released there.
                                continue;
                            }
                            result = true;
                            break;

                        }
                        addrList = addrLists[i];
                        if (addrList.IsInitialAddressList)
                        {
                            obdelixUtils.ReleaseComObject(test_address_list);
                            test_address_list = addrList;
                            // Clearing addrList stops the finally below from releasing the list
                            // that is now held for return.
                            addrList = null;
                            result = true;
                            break;
                        }
                    }
                    finally
                    {
                        // Every list that was read here and not chosen is released before the loop
                        // moves on.
                        if (addrList != null)
                        {
                            obdelixUtils.ReleaseComObject(addrList);
                        }
                        addrList = null;
                    }
                }

                if (result)
                {
                    return test_address_list;
                }
            }
            catch (System.Exception ex)
            {
                AddinManager.Logger.AddException("obdelixAddressBook.getInitialAddressList", ex);
            }
            finally
            {
                // A kept first list that never turned out to be flagged, or one kept when an
                // exception was logged, is released here.
                if (!result && test_address_list != null)
                {
                    obdelixUtils.ReleaseComObject(test_address_list);
                }
                test_address_list = null;

                // The collection itself is released on every exit, whether or not a list is
                // returned.
                if (addrLists != null)
                {
                    obdelixUtils.ReleaseComObject(addrLists);
                }
                addrLists = null;
            }

            // Reached when no list is flagged or when an exception was logged.
            return null;
        }

        /// <summary>
        /// Drives Outlook's SelectNamesDialog through late-bound InvokeMember calls on the session.
        /// It labels the selectors, pre-fills recipients, sets the initial address list and shows
        /// the dialog. When Display returns true, it converts each resolved recipient into an
        /// obdelixRecipient. Selector numbers in the dialog are 1-based positions in
        /// buttonCaptions, so the same list must serve both pre-filling and reading back.
        /// Exceptions are logged and leave result as it stood.
        /// </summary>
        private void ShowRecipientsDialog12(List<obdelixRecipient> recipients, string sCaption, IList<RecipientButtonCaption> buttonCaptions, out bool result)
        {
            result = false;
            try
            {
                // A host that is not an _Application gives null, and the method returns with
                // result false.
                _Application application = AddinManager.GetInstance().Module.HostApplication as _Application;
                NameSpace outlookNS = null;
                object selectNamesDialog = null;
                object initialAddressList = null;

                if (application != null)
                {
                    outlookNS = application.Session;
                    if (outlookNS != null)
                    {
                        #region Dynamic allocation

                        selectNamesDialog = outlookNS.GetType().InvokeMember("GetSelectNamesDialog",
                            BindingFlags.InvokeMethod, null,
                            outlookNS, null);
                        
                        // At most three selectors can be labelled. A buttonCaptions list with more
                        // than three entries would index past propNames and throw, and the
                        // exception would be logged. With CcBccCaptions, ToLabel shows CC and
                        // CcLabel shows BCC.
                        string[] propNames = new string[3] { "ToLabel", "CcLabel", "BccLabel" };

                        for (int i = 0; i < buttonCaptions.Count; i++)
                        {
                            selectNamesDialog.GetType().InvokeMember(propNames[i],
                                BindingFlags.SetProperty, null,
                                selectNamesDialog, new object[] { buttonCaptions[i].Caption });
                        }
                        
                        selectNamesDialog.GetType().InvokeMember("Caption",
                            BindingFlags.SetProperty, null,
                            selectNamesDialog, new object[] { sCaption });

                        // The dialog shows as many selectors as there are captions, so
                        // CcBccCaptions gives two.
                        selectNamesDialog.GetType().InvokeMember("NumberOfRecipientSelectors",
                            BindingFlags.SetProperty, null,
                            selectNamesDialog, new object[] { buttonCaptions.Count });


                        // Pre-filling happens only when recipients were given; each one is added
                        // by its OneOffAddress string and then resolved.
                        if (recipients.Count > 0)
                        {
                            Recipients recips = (Recipients)selectNamesDialog.GetType().InvokeMember("Recipients",
                                BindingFlags.GetProperty, null,
                                selectNamesDialog, null);
                            foreach (obdelixRecipient r in recipients)
                            {
                                Recipient item = recips.Add(r.OneOffAddress);
                                // nRecipType is the 1-based position of the caption whose
                                // RecipientType matches. Example with CcBccCaptions: a recipient
                                // of type 3 matches index 1 and goes under selector 2 (BCC), while
                                // type 2 goes under selector 1. With no match, the value stays 0.
                                int nRecipType = 0;
                                for (int i = 0; i < buttonCaptions.Count; i++)
                                {
                                    if (buttonCaptions[i].RecipientType == r.RecipientType)
                                    {
                                        nRecipType = i + 1;
                                        break;
                                    }
                                }
                                item.Type = nRecipType;
                                item.Resolve();
                                // Each Recipient is released right after use, and the collection
                                // is released after the loop.
                                obdelixUtils.ReleaseComObject(item);
                                item = null;
                            }
                            obdelixUtils.ReleaseComObject(recips);
                            recips = null;
                        }

                        // The returned list is owned here and is released after the dialog closes.
                        initialAddressList = getInitialAddressList(outlookNS);
                        if (initialAddressList != null)
                        {
                            selectNamesDialog.GetType().InvokeMember("InitialAddressList",
                                BindingFlags.SetProperty, null,
                                selectNamesDialog, new object[] { initialAddressList });
                        }
                        // Display blocks until the dialog closes and returns true when the user
                        // confirms. Otherwise nothing is read back, and SelectedRecipients stays
                        // empty.
                        result = Convert.ToBoolean(selectNamesDialog.GetType().InvokeMember("Display",
                            BindingFlags.InvokeMethod, null,
                            selectNamesDialog, null));
                        
                        if (result)
                        {
                            Recipients Recipients = (Recipients)selectNamesDialog.GetType().InvokeMember("Recipients",
                                BindingFlags.GetProperty, null,
                                selectNamesDialog, null);
                            // ResolveAll tries to resolve any entry that was typed by hand; the
                            // loop then skips entries that are still unresolved or have no
                            // AddressEntry.
                            Recipients.ResolveAll();
                            for (int i = 1; i <= Recipients.Count; i++)
                            {
                                Recipient recipient = Recipients[i];
                                if (recipient.Resolved)
                                {
                                    AddressEntry addrEntry = recipient.AddressEntry;
                                    if (addrEntry != null)
                                    {
                                        obdelixRecipient item = new obdelixRecipient();
                                        item.EMailAddress = recipient.Address;
                                        item.DisplayName = recipient.Name;
                                        item.AddressType = addrEntry.Type;

                                        // This reverses the pre-fill mapping: selector n gives
                                        // buttonCaptions[n - 1].RecipientType. With CcBccCaptions,
                                        // selector 1 gives 2 and selector 2 gives 3.
                                        int nRecipType = recipient.Type;
                                        item.RecipientType = buttonCaptions[nRecipType - 1].RecipientType;

                                        item.DisplayType = (uint)recipient.DisplayType;
                                        // SMTP entries already carry their SMTP address; EX
                                        // entries need a property lookup; any other address type
                                        // gets an empty SMTPAddress.
                                        if (item.AddressType.Equals("SMTP", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            item.SMTPAddress = item.EMailAddress;
                                        }
                                        else if (item.AddressType.Equals("EX", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            // PropertyAccessor is reached by late binding, like
                                            // the dialog. A failed GetProperty leaves SMTPAddress
                                            // empty rather than dropping the recipient.
                                            object PropertyAccessor = addrEntry.GetType().InvokeMember("PropertyAccessor",
                                                BindingFlags.GetProperty, null,
                                                addrEntry, null);
                                            try
                                            {
                                                item.SMTPAddress = (string)PropertyAccessor.GetType().InvokeMember("GetProperty",
                                                    BindingFlags.GetProperty, null,
                                                    PropertyAccessor, new object[] { "http://schemas.microsoft.com/mapi/proptag/0x39FE001E" });
                                            }
                                            catch
                                            {
                                                item.SMTPAddress = String.Empty;
                                            }
                                        }
                                        else
                                        {
                                            item.SMTPAddress = string.Empty;
                                        }
                                        SelectedRecipients.Add(item);
                                    }
                                    // Released on each resolved recipient, whether or not the
                                    // entry was added.
                                    obdelixUtils.ReleaseComObject(addrEntry);
                                    addrEntry = null;
                                }
                                obdelixUtils.ReleaseComObject(recipient);
                                recipient = null;
                            }
                            obdelixUtils.ReleaseComObject(Recipients);
                            Recipients = null;
                        }

                        if (initialAddressList != null)
                        {
                            obdelixUtils.ReleaseComObject(initialAddressList);
                        }
                        initialAddressList = null;

                        obdelixUtils.ReleaseComObject(selectNamesDialog);
                        selectNamesDialog = null;

                        // The session is released last, after every object that was reached
                        // through it.
                        obdelixUtils.ReleaseComObject(outlookNS);
                        outlookNS = null;

                        #endregion
                    }
                }
            }
            catch (System.Exception ex)
            {
                AddinManager.Logger.AddException("obdelixAddressBook.ShowRecipientsDailog12", ex);
            }
        }

        /// <summary>
        /// Extended MAPI path. It initializes MAPI, logs on, opens the address book, optionally
        /// pre-fills the dialog with SetlpAddressList, shows IAddrBook.Address with one selector
        /// per caption and parses the returned list with GetAddressData. Afterwards, each SMTP
        /// entry copies EMailAddress into SMTPAddress, and each EX entry asks GetSMTPAddress10.
        /// Teardown runs in the reverse order of setup: COM wrapper, address-book reference,
        /// session reference, then MAPIUninitialize. Exceptions outside the Address call end the
        /// method without logging.
        /// </summary>
        private void ShowRecipientsDialogAdw10(List<obdelixRecipient> addresses, string sCaption, IList<RecipientButtonCaption> buttonCaptions, out bool result)
        {
            result = false;
            // iButtons sizes both selector arrays and becomes cDestFields.
            int iButtons = buttonCaptions.Count;
            IntPtr session = IntPtr.Zero;
            // MAPIUninitialize may only pair with a successful MAPIInitialize, so the finally
            // block checks this flag.
            bool boInitialized = false;
            //start MAPI session
            try
            {
                if (MAPI.MAPIInitialize(IntPtr.Zero) == 0)
                {
                    boInitialized = true;
                    // Success is judged only by session being non-zero afterwards.
                    MAPI.MAPILogonEx(0, null, null, 0, out session);
                    if (session != IntPtr.Zero)
                    {
                        object o = null;
                        try
                        {
                            // The session pointer is wrapped so that IMAPISession can be called.
                            // The wrapper is released in the finally below, and the raw pointer in
                            // the outer finally.
                            o = Marshal.GetObjectForIUnknown(session);
                            IMAPISession mapiSession = o as IMAPISession;
                            if (mapiSession != null)
                            {
                                IntPtr addressBookPtr = IntPtr.Zero;
                                // AB_NO_DIALOG opens the book without showing any dialog; a zero
                                // pointer skips the whole address dialog.
                                mapiSession.OpenAddressBook(0, IntPtr.Zero, (int)eOpenAddressBookFlags.AB_NO_DIALOG, out addressBookPtr);
                                if (addressBookPtr != IntPtr.Zero)
                                {
                                    try
                                    {
                                        object objectAddrBook = Marshal.GetObjectForIUnknown(addressBookPtr);
                                        IAddrBook LpAdrBook = objectAddrBook as IAddrBook;
                                        if (LpAdrBook != null)
                                        {
                                            IntPtr lpAdrList = IntPtr.Zero;
                                            // addresses may be null, and then the dialog opens
                                            // empty. It also opens empty when SetlpAddressList's
                                            // final resolve fails, because that returns
                                            // IntPtr.Zero.
                                            if (addresses != null)
                                            {
                                                lpAdrList = SetlpAddressList(addresses, addressBookPtr);
                                            }
                                            // One ANSI caption pointer and one recipient type per
                                            // selector; with CcBccCaptions, these are CC with 2
                                            // and BCC with 3.
                                            IntPtr[] rgLpszDestTitles = new IntPtr[iButtons];
                                            uint[] rgulDestComps = new uint[iButtons];
                                            for (int i = 0; i < buttonCaptions.Count; i++)
                                            {
                                                rgLpszDestTitles[i] = Marshal.StringToHGlobalAnsi(buttonCaptions[i].Caption);
                                                rgulDestComps[i] = buttonCaptions[i].RecipientType;
                                            }

                                            // The modal dialog reads both arrays, so they stay
                                            // pinned until the memory is freed below.
                                            GCHandle hDestTitles = GCHandle.Alloc(rgLpszDestTitles, GCHandleType.Pinned);
                                            GCHandle hDestComps = GCHandle.Alloc(rgulDestComps, GCHandleType.Pinned);
                                            // AdrParm stores the pinned arrays' addresses and
                                            // allocates the caption, which is freed below.
                                            ADRPARM adrParm = AdrParm(sCaption, rgLpszDestTitles, rgulDestComps, iButtons);
                                            uint uiParm = 0;
                                            IntPtr addrParmPtr = IntPtr.Zero;
                                            try
                                            {
                                                // The structure is copied to unmanaged memory
                                                // because Address takes a pointer to it.
                                                addrParmPtr = Marshal.AllocHGlobal(Marshal.SizeOf(adrParm));
                                                Marshal.StructureToPtr(adrParm, addrParmPtr, true);
                                                try
                                                {
                                                    // A zero result means success: lpAdrList then holds
                                                    // the chosen entries, which GetAddressData copies
                                                    // into SelectedRecipients. Any other result leaves
                                                    // result false.
                                                    if (LpAdrBook.Address(out uiParm, addrParmPtr, out lpAdrList) == 0)
                                                    {
                                                        GetAddressData(lpAdrList);
                                                        result = true;
                                                    }
                                                    else
                                                    {
                                                        result = false;
                                                    }
                                                }
                                                catch (ArithmeticException e)
                                                {
                                                    AddinManager.Logger.AddException("obdelixAddressBook.ShowRecipientsDailogAdw10", e);
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                AddinManager.Logger.AddException("obdelixAddressBook.ShowRecipientsDailogAdw10", ex);
                                            }

                                            #region free unmanaged memory
                                            // The caption and destination titles were allocated
                                            // with StringToHGlobalAnsi and must be freed here,
                                            // whether the dialog succeeded or not, and so must the
                                            // MAPI-allocated address list the dialog holds.
                                            if (lpAdrList != IntPtr.Zero)
                                            {
                                                FreePadrlist(lpAdrList);
                                            }

                                            if (adrParm.lpszCaption != IntPtr.Zero)
                                            {
                                                Marshal.FreeHGlobal(adrParm.lpszCaption);
                                            }

                                            if (addrParmPtr != IntPtr.Zero)
                                            {
                                                Marshal.FreeHGlobal(addrParmPtr);
                                            }

                                            // Unpinning waits until the dialog has returned,
                                            // because the ADRPARM pointed into both arrays until
                                            // then.
                                            hDestTitles.Free();
                                            hDestComps.Free();

                                            // Entries that are still zero were never allocated, so
                                            // they are skipped.
                                            if (rgLpszDestTitles.Length > 0)
                                            {
                                                for (int i = 0; i < rgLpszDestTitles.Length; i++)
                                                {
                                                    if (rgLpszDestTitles[i] != IntPtr.Zero)
                                                    {
                                                        Marshal.FreeHGlobal(rgLpszDestTitles[i]);
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                    catch 
                                    {
                                    }

                                    // This pass runs after the dialog, even if the dialog failed,
                                    // over whatever GetAddressData added. It needs addressBookPtr,
                                    // which is why the release comes after it.
                                    for (int i = 0; i < SelectedRecipients.Count; i++)
                                    {
                                        if (SelectedRecipients[i].AddressType.Equals("SMTP", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            obdelixRecipient adrRecipient = SelectedRecipients[i];
                                            adrRecipient.SMTPAddress = adrRecipient.EMailAddress;
                                            // obdelixRecipient is copied out, changed and written
                                            // back; this pattern is required if it is a value
                                            // type, where editing the list element in place would
                                            // not stick.
                                            SelectedRecipients[i] = adrRecipient;
                                        }
                                        else if (SelectedRecipients[i].AddressType.Equals("EX", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            //SMTP address
                                            obdelixRecipient adrRecipient = SelectedRecipients[i];
                                            // GetSMTPAddress10 only borrows addressBookPtr; it is
                                            // released below, after the loop.
                                            adrRecipient.SMTPAddress = GetSMTPAddress10(SelectedRecipients[i].EMailAddress, addressBookPtr);
                                            SelectedRecipients[i] = adrRecipient;
                                        }
                                    }
                                    // The reference OpenAddressBook returned is released
                                    // once, after every lookup.
                                    Marshal.Release(addressBookPtr);
                                }
                            }
                            // Returning here still runs the finally blocks: first the session
                            // wrapper is released, then the session and MAPI itself.
                            return;
                        }
                        catch 
                        {
                            // Any exception ends the method silently, and result keeps the value
                            // it already had.
                            return;
                        }
                        finally
                        {
                            obdelixUtils.ReleaseComObject(o);
                            o = null;
                        }
                    }
                }
                return;
            }
            catch 
            {
                return;
            }
            finally
            {
                #region MP session disposal
                //Release session
                if (session != IntPtr.Zero)
                {
                    // Releases the reference that MAPILogonEx returned.
                    Marshal.Release(session);
                }
                if (boInitialized)
                {
                    MAPIUninitialize();
                }
                #endregion
            }
        }

        /// <summary>
        /// Reads an ADRLIST returned by the address dialog and adds one obdelixRecipient per entry. A
        /// null pointer or zero entries adds nothing.
        /// </summary>
        private void GetAddressData(IntPtr lppAdrList)
        {
            if (lppAdrList != IntPtr.Zero)
            {
                string hex = GetStringEntryID(lppAdrList);
                // Only the header is marshalled here; the entries are read one by one, starting
                // after the 4-byte cEntries count.
                ADRLIST adrLists = (ADRLIST)Marshal.PtrToStructure(lppAdrList, typeof(ADRLIST));
                if (adrLists.cEntries > 0)
                {
                    // Entries follow the count contiguously, so entry n starts at offset 4 +
                    // n·SizeOf(ADRENTRY); the first two sit at 4 and at 4 + SizeOf(ADRENTRY).
                    IntPtr ADRENTRIES = new IntPtr(lppAdrList.ToInt32() + 4);
                    int ADRENTRYSIZE = Marshal.SizeOf(typeof(ADRENTRY));
                    SPropValue rgPropVal = new SPropValue();
                    int SPROPVALSIZE = Marshal.SizeOf(typeof(SPropValue));
                    for (int index = 0; index < (int)adrLists.cEntries; index++)
                    {
                        string strEmailAddress = String.Empty;
                        string strDisplayNameW = String.Empty;
                        string strDisplayName = String.Empty;
                        string strEmailAddressW = String.Empty;
                        string strAddrType = String.Empty;
                        string strAddrTypeW = String.Empty;
                        uint recipType = 0;
                        uint displayType = 0;

                        ADRENTRY _AdrEntry = (ADRENTRY)Marshal.PtrToStructure(
                            new IntPtr(ADRENTRIES.ToInt32() + (ADRENTRYSIZE * index)),
                            typeof(ADRENTRY));

                        obdelixRecipient recipient = new obdelixRecipient();

                        //find pr_display_name_a
                        //find pr_addr_type
                        //find pr_recip_type
                        //find pr_display_type
                        //find pr_display_name_w
                        //find pr_email_address_w
                        //find pr_addr_type_w

                        for (int j = 0; j < (int)_AdrEntry.cValues; j++)
                        {

                            // Property j sits at rgPropVals + j·SizeOf(SPropValue). Only the tags
                            // matched below are kept, and any other tag is ignored.
                            rgPropVal = (SPropValue)Marshal.PtrToStructure(new IntPtr(_AdrEntry.rgPropVals.ToInt32() + (SPROPVALSIZE * j)), typeof(SPropValue));

                            switch (rgPropVal.ulPropTag)
                            {
                                // Entry IDs are recognised but not kept.
                                case (int)PropertyTags.PR_ENTRYID:
                                    break;

                                case (int)PropertyTags.PR_DISPLAY_NAME_A:
                                    strDisplayName = rgPropVal.lpszA;
                                    break;

                                case (int)PropertyTags.PR_DISPLAY_NAME_W:
                                    strDisplayNameW = rgPropVal.lpszW;
                                    break;

                                case (int)PropertyTags.PR_EMAIL_ADDRESS_A:
                                    strEmailAddress = rgPropVal.lpszA;
                                    break;

                                case (int)PropertyTags.PR_EMAIL_ADDRESS_W:
                                    strEmailAddressW = rgPropVal.lpszW;
                                    break;

                                case (int)PropertyTags.PR_DISPLAY_TYPE:
                                    displayType = rgPropVal.ul;
                                    break;

                                case (int)PropertyTags.PR_ADDRTYPE_A:
                                    strAddrType = rgPropVal.lpszA;
                                    break;

                                case (int)PropertyTags.PR_ADDRTYPE_W:
                                    strAddrTypeW = rgPropVal.lpszW;
                                    break;

                                case (int)PropertyTags.PR_RECIPIENT_TYPE:
                                    recipType = rgPropVal.ul;
                                    break;
                            }
                        }
                        // A Unicode value wins when it is present and non-empty; otherwise the
                        // ANSI value is used, or the empty default when neither appeared. Example:
                        // an entry with an empty PR_DISPLAY_NAME_W and an ANSI display name takes
                        // the ANSI one.
                        recipient.DisplayName = !String.IsNullOrEmpty(strDisplayNameW) ? strDisplayNameW : strDisplayName;
                        recipient.EMailAddress = !String.IsNullOrEmpty(strEmailAddressW) ? strEmailAddressW : strEmailAddress;
                        recipient.AddressType = !String.IsNullOrEmpty(strAddrTypeW) ? strAddrTypeW : strAddrType;
                        recipient.DisplayType = displayType;
                        // Stays 0 when the entry carries no PR_RECIPIENT_TYPE, and likewise
                        // DisplayType stays 0 without PR_DISPLAY_TYPE.
                        recipient.RecipientType = recipType;
                        SelectedRecipients.Add(recipient);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a five-property ADRENTRY from the one-off address. The property array (MAPI
        /// allocator, as ResolveName may replace it) and its strings are allocated here, and the
        /// caller owns them.
        /// </summary>
        private ADRENTRY AddrEntryOneOffAddress(obdelixRecipient recipient)
        {
            ADRENTRY adrEntry = new ADRENTRY();
            IntPtr ptr;

            //Entry in ADRENTRYary:
            IntPtr rgPropVals;
            // The buffer has room for five SPropValue structures plus eight more bytes. The slots
            // are written at 16-byte steps from its start, which matches the SPropValue size this
            // layout assumes.
            MAPIAllocateBuffer((uint)(Marshal.SizeOf(typeof(SPropValue)) * 5 + 8), out rgPropVals);
            ptr = rgPropVals;
            adrEntry.ulReserved = 0;
            adrEntry.cValues = 5;
            adrEntry.rgPropVals = rgPropVals;
            SPropValue propValue;

            //property holding e-mail address:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_EMAIL_ADDRESS_A;
            propValue.ptr = Marshal.StringToHGlobalAnsi(recipient.EMailAddress);
            Marshal.StructureToPtr(propValue, ptr, true);


            //property holding OneOffAddress:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_DISPLAY_NAME_A;
            // The one-off address string is used as the display name, which is the only difference
            // from AddrEntryAddress.
            propValue.ptr = Marshal.StringToHGlobalAnsi(recipient.OneOffAddress);
            // Each slot is 16 bytes, with the tag at 0, padding at 4 and the value at 8, so slot k
            // starts at rgPropVals + 16·k.
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);

            //property specifying addr type:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_ADDRTYPE_A;
            propValue.ptr = Marshal.StringToHGlobalAnsi(recipient.AddressType);
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);

            //property specifying disp type:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_DISPLAY_TYPE;
            // Numeric properties take the value itself rather than a pointer.
            propValue.ul = recipient.DisplayType;
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);

            //property specifying rep type:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_RECIPIENT_TYPE;
            propValue.ul = recipient.RecipientType;  
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);
            return adrEntry;
        }

        /// <summary>
        /// Same five-property layout as AddrEntryOneOffAddress, in slots 0 to 4: e-mail address,
        /// display name, address type, display type and recipient type, with the recipient's
        /// DisplayName as PR_DISPLAY_NAME_A. The property array comes from MAPIAllocateBuffer
        /// because ResolveName may free and replace it, and the ANSI strings come from
        /// StringToHGlobalAnsi.
        /// </summary>
        private ADRENTRY AddrEntryAddress(obdelixRecipient recipient)
        {
            ADRENTRY adrEntry = new ADRENTRY();
            //Entry in ADRENTRYary:
            IntPtr rgPropVals;
            MAPIAllocateBuffer((uint)(Marshal.SizeOf(typeof(SPropValue)) * 5 + 8), out rgPropVals);
            IntPtr ptr = rgPropVals;
            adrEntry.ulReserved = 0;
            adrEntry.cValues = 5;
            adrEntry.rgPropVals = rgPropVals;
            SPropValue propValue;

            //property holding e-mail address:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_EMAIL_ADDRESS_A;
            propValue.ptr = Marshal.StringToHGlobalAnsi(recipient.EMailAddress);
            Marshal.StructureToPtr(propValue, ptr, true);


            //property holding DisplayName:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_DISPLAY_NAME_A;
            propValue.ptr = Marshal.StringToHGlobalAnsi(recipient.DisplayName);
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);

            //property specifying addr type:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_ADDRTYPE_A;
            propValue.ptr = Marshal.StringToHGlobalAnsi(recipient.AddressType);
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);

            //property specifying disp type:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_DISPLAY_TYPE;
            propValue.ul = recipient.DisplayType;
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);

            //property specifying rep type:
            propValue = new SPropValue();
            propValue.ulPropTag = (uint)PropertyTags.PR_RECIPIENT_TYPE;
            propValue.ul = recipient.RecipientType;  
            ptr = new IntPtr(ptr.ToInt32() + 16);
            Marshal.StructureToPtr(propValue, ptr, true);
            return adrEntry;
        }

        /// <summary>
        /// Returns a resolved ADRLIST for the recipients (MAPI-allocated, freed with FreePadrlist),
        /// or IntPtr.Zero when the list is null or the final resolve fails.
        /// </summary>
        private IntPtr SetlpAddressList(List<obdelixRecipient> addresses, IntPtr addrBookPtr)
        {
           
            // A wrapper over the caller's pointer; the caller keeps ownership of addrBookPtr.
            IAddrBook LpAdrBook = Marshal.GetObjectForIUnknown(addrBookPtr) as IAddrBook;
            if (addresses != null)
            {
                //Number of address objects:
                int iRecipientCount = addresses.Count;
                int adrEntrySize = Marshal.SizeOf(typeof(ADRENTRY));
                IntPtr lpAdrList;
                // With n recipients, the list is 4 + n·SizeOf(ADRENTRY) bytes, with the count at
                // offset 0 and the entries after it. Example: two recipients put the count 2 at 0
                // and the entries at 4 and at 4 + SizeOf(ADRENTRY). It is MAPI-allocated so that
                // ResolveName and FreePadrlist can work on it.
                MAPIAllocateBuffer((uint)(4 + (adrEntrySize * iRecipientCount)), out lpAdrList);
                Marshal.WriteInt32(lpAdrList, iRecipientCount);

                //Loop through one row at the time, ccreate a variable row, 
                //then resolve it and copy it to the third part of the lpAdrList structure:
                IntPtr ptr = new IntPtr(lpAdrList.ToInt32() + 4);
                for (int j = 0; j < iRecipientCount; j++)
                {
                    //Create address object as variable and memory pointer to it with its adata
                    ADRENTRY adrEntry = AddrEntryAddress(addresses[j]);
                    //in order to use resolvename method, the input struct needs to be ADRLIST
                    IntPtr variableSet = Marshal.AllocHGlobal(4 + adrEntrySize);
                    // A one-entry list in HGlobal memory, holding the count 1 and then the entry.
                    // Only this wrapper is HGlobal; the property array inside it is MAPI memory.
                    Marshal.WriteInt32(variableSet, 1);
                    IntPtr ptrTemp = new IntPtr(variableSet.ToInt32() + 4);
                    Marshal.StructureToPtr(adrEntry, ptrTemp, true);
                    try
                    {
                        // When the single-entry resolve succeeds, the resolved entry (ResolveName
                        // replaces its property array) is copied into the combined list and the
                        // write pointer moves on by one ADRENTRY. A failed resolve goes to the catch.
                        if (LpAdrBook.ResolveName(0, 0, null, variableSet) == 0)
                        {
                            // The entry is read again because ResolveName may have replaced its
                            // rgPropVals. The combined list takes over that array, so only the
                            // wrapper is freed.
                            adrEntry = (ADRENTRY)Marshal.PtrToStructure(ptrTemp, typeof(ADRENTRY));
                            //Structure to memory pointer:
                            Marshal.StructureToPtr(adrEntry, ptr, true);
                            //shift pointer to the next adr entry
                            ptr = new IntPtr(ptr.ToInt32() + Marshal.SizeOf(typeof(ADRENTRY)));
                            if (variableSet != IntPtr.Zero)
                            {
                                Marshal.FreeHGlobal(variableSet);
                            }
                        }
                        else
                        {
                            // A non-zero result is turned into an exception, so that a failed
                            // resolve and a thrown error share one recovery path.
                            throw new COMException("ResolveName failed");
                        }
                    }
                    catch 
                    {
                        if (variableSet != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(variableSet);
                        }

                        // The entry's property array is freed before the fallback allocates a
                        // fresh one for the same slot.
                        if (adrEntry.rgPropVals != IntPtr.Zero)
                        {
                            MAPI.MAPIFreeBuffer(adrEntry.rgPropVals);
                        }

                        // If resolving fails or throws, the entry is rebuilt from the one-off
                        // address so the slot is still filled. This keeps the written entries in
                        // step with the count at the list head.
                        adrEntry = AddrEntryOneOffAddress(addresses[j]);
                        Marshal.StructureToPtr(adrEntry, ptr, true);
                        //shift pointer to the next adr entry
                        ptr = new IntPtr(ptr.ToInt32() + Marshal.SizeOf(typeof(ADRENTRY)));
                    }
                }

                try
                {
                    // The whole list is resolved once more, and the list is returned only on a
                    // zero result; any other result or an exception frees it and gives IntPtr.Zero.
                    if (LpAdrBook.ResolveName(0, 0, null, lpAdrList) == 0)
                    {
                        //success
                        return lpAdrList;
                    }
                    else
                    {
                        FreePadrlist(lpAdrList);
                        return IntPtr.Zero;
                    }
                }
                catch 
                {
                    FreePadrlist(lpAdrList);
                    return IntPtr.Zero;
                }
            }
            else
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Resolves one address string through IAddrBook.ResolveName, where MAPI_DIALOG lets MAPI
        /// prompt when the name is ambiguous. It opens the resolved entry by its entry ID, reads
        /// PR_EMS_AB_PROXY_ADDRESSES and returns the first proxy that starts with "SMTP:", without
        /// that prefix. Any failure along the way yields an empty string. The address-book pointer
        /// is only borrowed.
        /// </summary>
        private string GetSMTPAddress10(string address, IntPtr addrBookPtr)
        {
            object adrBook = null;
            string smtpAddress = String.Empty;
            try
            {
                adrBook = Marshal.GetObjectForIUnknown(addrBookPtr);
                IAddrBook addrB = adrBook as IAddrBook;
                if (addrB != null)
                {
                    IntPtr EMailAddressPtr = IntPtr.Zero;

                    //Resolve address only using this code:
                    //Temp SPropValue var:
                    //our variable length SPropValue struct is equal to:
                    //4byte + 4byte + 8byte = 16 bytes:
                    //MAPI allocator, as ResolveName may free it and put its own array in its place:
                    IntPtr spVar;
                    MAPIAllocateBuffer(16, out spVar);
                    //Resolve only a single property struct:
                    IntPtr adrBookCombinedStructVar = Marshal.AllocHGlobal(16);

                    //PropTag:
                    Marshal.WriteInt32(spVar, (int)PropertyTags.PR_DISPLAY_NAME_A);
                    //Padding:
                    Marshal.WriteInt32(new IntPtr(spVar.ToInt32() + 4), 0);
                    //Write email address at 9 byte:
                    EMailAddressPtr = Marshal.StringToHGlobalAnsi(address);
                    // The string pointer goes into the 8-byte value field at offset 8, where a
                    // 32-bit pointer fills the low half.
                    Marshal.WriteInt64(new IntPtr(spVar.ToInt32() + 8), EMailAddressPtr.ToInt32());
                    //ADRENTRYAry
                    Marshal.WriteInt32(adrBookCombinedStructVar, 1);
                    //pading:
                    Marshal.WriteInt32(new IntPtr(adrBookCombinedStructVar.ToInt32() + 4), 0);
                    //Number of properties attached:
                    Marshal.WriteInt32(new IntPtr(adrBookCombinedStructVar.ToInt32() + 8), 1);
                    //Pointer to SPropValue ary, write whole IntPtr here:
                    Marshal.WriteInt32(new IntPtr(adrBookCombinedStructVar.ToInt32() + 12), spVar.ToInt32());
                    try
                    {
                        // The single property passed in is PR_DISPLAY_NAME_A holding the address,
                        // so the lookup is by name. After success, cValues and rgPropVals are read
                        // again from offsets 8 and 12, because ResolveName puts its own property
                        // array in place.
                        if (addrB.ResolveName(0, MAPI.MAPI_DIALOG, null, adrBookCombinedStructVar) == 0)
                        {
                            SPropValue propDef = new SPropValue();
                            int cValuesResolved = Marshal.ReadInt32(new IntPtr(adrBookCombinedStructVar.ToInt32() + 8));
                            IntPtr resolvedAddressPtr = new IntPtr(Marshal.ReadInt32(new IntPtr(adrBookCombinedStructVar.ToInt32() + 12)));
                            for (int i = 0; i < cValuesResolved; i++)
                            {
                                IntPtr resultAddressEntry = IntPtr.Zero;
                                IntPtr modProps = IntPtr.Zero;
                                try
                                {

                                    // Properties are read at 16-byte steps, the SPropValue size
                                    // this code assumes; only PR_ENTRYID is used.
                                    propDef = (SPropValue)Marshal.PtrToStructure(new IntPtr(resolvedAddressPtr.ToInt32() + (16 * i)), typeof(SPropValue));
                                    if (propDef.ulPropTag == (int)PropertyTags.PR_ENTRYID)
                                    {
                                        //getting the EntryID
                                        uint ulObjType = 0;
                                        // The binary value packs the entry-ID length into the low
                                        // 32 bits and its pointer into the high 32 bits. For a
                                        // Value of 0x012345600000007C, cbEntryID is 0x7C and
                                        // lpEntryID is 0x01234560.
                                        uint cbEntryID = (uint)(propDef.Value & 0xFFFFFFFF);
                                        IntPtr lpEntryID = new IntPtr((int)(propDef.Value >> 32));
                                        if (addrB.OpenEntry(cbEntryID, lpEntryID, IntPtr.Zero, 0, out ulObjType, out resultAddressEntry) == 0)
                                        {
                                            // HrGetOneProp allocates modProps with the MAPI
                                            // allocator, and the finally below frees it.
                                            if (MAPI.HrGetOneProp(resultAddressEntry, MAPI.PR_EMS_AB_PROXY_ADDRESSES, out modProps) == 0)
                                            {
                                                SPropValue propDefAdr = (SPropValue)Marshal.PtrToStructure(modProps, typeof(SPropValue));
                                                // A multi-valued string property packs its count
                                                // into the low half and a pointer to an array of
                                                // 4-byte string pointers into the high half, so
                                                // string z is read at lpsAPropValues + 4·z.
                                                int cValues = (int)(propDefAdr.Value & 0xFFFFFFFF);
                                                IntPtr lpsAPropValues = new IntPtr((int)(propDefAdr.Value >> 32));
                                                for (int z = 0; z < cValues; z++)
                                                {
                                                    string stProxy = Marshal.PtrToStringAnsi(new IntPtr(Marshal.ReadInt32(new IntPtr(lpsAPropValues.ToInt32() + (4 * z)))));
                                                    // Only an exact, case-sensitive "SMTP:" prefix at
                                                    // position 0 matches, so entries starting with
                                                    // lowercase "smtp:" are passed over. Example: a
                                                    // 15-character proxy made of "SMTP:" and ten more
                                                    // characters gives Substring(5, 10), which is those
                                                    // ten characters.
                                                    if (stProxy.IndexOf("SMTP:") == 0)
                                                    {
                                                        //assign found SMTP:
                                                        smtpAddress = stProxy.Substring(5, stProxy.Length - 5);
                                                        break;
                                                    }
                                                }
                                                //end address list check
                                            }
                                        }
                                    }
                                }
                                catch 
                                {
                                }
                                finally
                                {
                                    // Both are freed for each property, whether or not the lookup
                                    // succeeded.
                                    if(modProps != IntPtr.Zero)
                                        MAPI.MAPIFreeBuffer(modProps);

                                    if (resultAddressEntry != IntPtr.Zero)
                                        Marshal.Release(resultAddressEntry);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // All three allocations made above are freed whether or not resolving
                        // succeeded; in place of spVar, the property array the entry holds now
                        // (spVar itself, or the one ResolveName put in its place) goes to MAPI.
                        if (EMailAddressPtr != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(EMailAddressPtr);
                        }

                        if (spVar != IntPtr.Zero)
                        {
                            MAPI.MAPIFreeBuffer(new IntPtr(Marshal.ReadInt32(new IntPtr(adrBookCombinedStructVar.ToInt32() + 12))));
                        }

                        if (adrBookCombinedStructVar != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(adrBookCombinedStructVar);
                        }
                    }
                }
            }
            finally
            {
                // Only the wrapper made here is released; the caller owns addrBookPtr and
                // releases it.
                obdelixUtils.ReleaseComObject(adrBook);
            }
            // Empty when resolving failed, when the entry had no PR_ENTRYID, or when no proxy
            // began with "SMTP:".
            return smtpAddress;
        }
    }
    #endregion
}
