using System;
using System.Runtime.InteropServices;

namespace ObroVik.AddIns.Common.OL
{
    /// <summary>
    /// Reads single MAPI properties of an Outlook object's MAPIOBJECT through its IMAPIProp
    /// interface and MAPI32's HrGetOneProp. Where MAPI or the property is missing the read
    /// throws; the callers catch it.
    /// </summary>
    public static class MAPIFunctions
    {
        private const uint PR_BODY_W = 0x1000001F;
        private static Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");

        /// <summary>
        /// The 32-bit MAPI32.DLL exports its functions under decorated stdcall names, the 64-bit
        /// one under plain names.
        /// </summary>
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIInitialize@4")]
        private static extern int MAPIInitialize32(IntPtr lpMapiInit);
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIInitialize")]
        private static extern int MAPIInitialize64(IntPtr lpMapiInit);
        [DllImport("MAPI32.DLL", EntryPoint = "HrGetOneProp@12")]
        private static extern int HrGetOneProp32(IntPtr pmp, uint ulPropTag, out IntPtr ppProp);
        [DllImport("MAPI32.DLL", EntryPoint = "HrGetOneProp")]
        private static extern int HrGetOneProp64(IntPtr pmp, uint ulPropTag, out IntPtr ppProp);
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIFreeBuffer@4")]
        private static extern int MAPIFreeBuffer32(IntPtr lpBuffer);
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIFreeBuffer")]
        private static extern int MAPIFreeBuffer64(IntPtr lpBuffer);

        /// <summary>
        /// The plain-text body (PR_BODY_W); empty for a null object.
        /// </summary>
        public static string GetBody(object mapiObject)
        {
            if (mapiObject == null)
            {
                return string.Empty;
            }
            string body = string.Empty;
            readProp(mapiObject, PR_BODY_W, delegate (IntPtr propValue)
            {
                // The value union of SPropValue starts at offset 8; here it holds lpszW.
                body = Marshal.PtrToStringUni(Marshal.ReadIntPtr(propValue, 8));
            });
            return body;
        }

        /// <summary>
        /// A PT_BOOLEAN property; false for a null object.
        /// </summary>
        public static bool GetBoolMAPIProp(object mapiObject, uint propTag)
        {
            if (mapiObject == null)
            {
                return false;
            }
            bool result = false;
            readProp(mapiObject, propTag, delegate (IntPtr propValue)
            {
                // The value union holds a 16-bit boolean, non-zero for true.
                result = Marshal.ReadInt16(propValue, 8) != 0;
            });
            return result;
        }

        /// <summary>
        /// Gets the property as an SPropValue and passes it to read, then frees it.
        /// </summary>
        private static void readProp(object mapiObject, uint propTag, Action<IntPtr> read)
        {
            bool is64Bit = IntPtr.Size == 8;
            IntPtr pUnknown = IntPtr.Zero;
            IntPtr pProp = IntPtr.Zero;
            IntPtr pValue = IntPtr.Zero;
            try
            {
                if (is64Bit)
                {
                    MAPIInitialize64(IntPtr.Zero);
                }
                else
                {
                    MAPIInitialize32(IntPtr.Zero);
                }

                pUnknown = Marshal.GetIUnknownForObject(mapiObject);
                Marshal.ThrowExceptionForHR(Marshal.QueryInterface(pUnknown, ref IID_IMAPIProp, out pProp));

                int hr = is64Bit ? HrGetOneProp64(pProp, propTag, out pValue) : HrGetOneProp32(pProp, propTag, out pValue);
                Marshal.ThrowExceptionForHR(hr);
                if (pValue == IntPtr.Zero)
                {
                    throw new COMException("The property has no value.");
                }
                read(pValue);
            }
            finally
            {
                if (pValue != IntPtr.Zero)
                {
                    if (is64Bit)
                    {
                        MAPIFreeBuffer64(pValue);
                    }
                    else
                    {
                        MAPIFreeBuffer32(pValue);
                    }
                }
                if (pProp != IntPtr.Zero)
                {
                    Marshal.Release(pProp);
                }
                if (pUnknown != IntPtr.Zero)
                {
                    Marshal.Release(pUnknown);
                }
            }
        }
    }
}
