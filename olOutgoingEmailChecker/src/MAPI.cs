using System;
using System.Runtime.InteropServices;
using ObroVik.MSO;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    [ComVisible(false)]
	internal class MAPI
	{
		//-- return codes
        public const int S_OK = 0;

		//-- property type masks and macros
		public const uint MV_FLAG = 0x1000; 
		//-- property types
		public const uint PT_UNSPECIFIED	= 0; /* (Reserved for interface use) type doesn't matter to caller */
		public const uint PT_NULL			= 1; /* NULL property value */
		public const uint PT_I2             = 2; /* Signed 16-bit value */
		public const uint PT_LONG			= 3; /* Signed 32-bit value */
		public const uint PT_R4             = 4; /* 4-byte floating point */
		public const uint PT_DOUBLE			= 5; /* Floating point double */
		public const uint PT_CURRENCY		= 6; /* Signed 64-bit int (decimal w/	4 digits right of decimal pt) */
		public const uint PT_APPTIME		= 7; /* Application time */
		public const uint PT_ERROR			= 10; /* 32-bit error value */
		public const uint PT_BOOLEAN		= 11; /* 16-bit boolean (non-zero true) */
		public const uint PT_OBJECT			= 13; /* Embedded object in a property */
		public const uint PT_I8				= 20; /* 8-byte signed integer */
		public const uint PT_STRING8		= 30; /* Null terminated 8-bit character string */
		public const uint PT_UNICODE		= 31; /* Null terminated Unicode string */
		public const uint PT_SYSTIME		= 64; /* FILETIME 64-bit int w/ number of 100ns periods since Jan 1,1601 */
		public const uint PT_CLSID			= 72; /* OLE GUID */
		public const uint PT_BINARY			= 258; /* Uninterpreted (counted byte array) */

		/// <summary>
		/// Tag values pack the property id in the high 16 bits and the type in the low 16, so
		/// 0x39FE001e is id 0x39FE with type PT_STRING8 (0x1e).
		/// </summary>
		public const uint PT_MV_TSTRING		= 0x0000101e;
		//-- property ids
		public const uint PR_SMTP_ADDRESS	= 0x39FE001e;
		/// <summary>
		/// The _W variants differ only in the low word, 0x1f (PT_UNICODE), and must be read through
		/// lpszW rather than lpszA.
		/// </summary>
		public const uint PR_SMTP_ADDRESS_W	= 0x39FE001f;
		public const uint PR_SENDER_ADDRTYPE = 0xC1E001E;
		public const uint PR_SENDER_EMAIL_ADDRESS = 0xC1F001E;
		public const uint PR_SENDER_NAME = 0xC1A001E;
		public const uint PR_ADDRTYPE		= 0x3002001E;
		public const uint PR_ADDRTYPE_W		= 0x3002001F;
		public const uint PR_EMAIL_ADDRESS	= 0x3003001E;
		public const uint PR_EMAIL_ADDRESS_W	= 0x3003001F;
		public const uint PR_DISPLAY_NAME	= 0x3001001E;
		public const uint PR_DISPLAY_NAME_W	= 0x3001001F;
		public const uint PR_ENTRYID		= 0x0FFF0102;
		/// <summary>
		/// The type 0x101e is MV_FLAG (0x1000) combined with PT_STRING8, a multi-valued string
		/// property.
		/// </summary>
		public const uint PR_EMS_AB_PROXY_ADDRESSES = 0x800F101e;
		public const uint PR_TRANSPORT_MESSAGE_HEADERS = 0x7D001E;
		public const uint PR_BODY			= 0x1000001E;
		public const uint PR_BODY_HTML		= 0x1013001E;
		public const uint PR_ATTACHMENT_HIDDEN = 0x7FFE000B;
		public const uint PR_HTML			= 0x10130102;
		public const uint PR_DISPLAY_TYPE	= 0x39000003;

		//-- mapi sendmail flags
		public const uint MAPI_SEND_NO_RICH_INFO = 0x3A40000B;

		//-- mapi logon flags
		public const uint MAPI_NEW_SESSION	= 0x000000002;
		public const uint MAPI_FORCE_DOWNLOAD = 0x00001000;
		public const uint MAPI_LOGON_UI		= 0x000000001;
		public const uint MAPI_ALLOW_OTHERS	= 0x000000008;
		public const uint MAPI_EXPLICIT_PROFILE = 0x000000010;
		public const uint MAPI_EXTENDED		= 0x000000020;
		public const uint MAPI_SERVICE_UI_ALWAYS = 0x000002000;
		public const uint MAPI_NO_MAIL		= 0x000008000;
		public const uint MAPI_USE_DEFAULT	= 0x00000040;
		
		//-- mapi sendmail
		public const uint AB_NO_DIALOG		= 0x00000001;
		public const uint MAPI_DIALOG		= 0x00000008;

		//-- mapi get messages
		public const uint MAPI_UNICODE		= 0x80000000;
		public const uint MAPI_CACHE_ONLY	= 0x00004000;
				
		//-- mapi folder structures
		public const uint MAPI_CREATE		= 0x000000002;
		public const uint MNID_STRING		= 1;
		public const uint MNID_ID			= 0;
		public const uint KEEP_OPEN_READWRITE = 0x00000002;
			
		//-- addressing api constants
		public const uint DIALOG_MODAL		= 0x00000001;					
		public const uint DIALOG_SDI		= 0x00000002;					
		public const uint DIALOG_OPTIONS	= 0x00000004;					
		public const uint ADDRESS_ONE		= 0x00000008;
		public const uint AB_SELECTONLY		= 0x00000010;
		public const uint AB_RESOLVE		= 0x00000020;

		public const uint PR_RECIPIENT_TYPE	= 0x0C150003;
		public const uint MAPI_TO			= 0x00000001;
		public const uint MAPI_CC			= 0x00000002;
		public const uint MAPI_BCC			= 0x00000003;
		public const uint MAPI_ORIG			= 0x00000000;


		public const string IID_IMAPIProp = "00020303-0000-0000-C000-000000000046";

		/// <summary>
		/// Exports are resolved by their decorated stdcall names, which only the 32-bit MAPI32.DLL
		/// carries; a 64-bit host needs undecorated names, as the paired free calls below show.
		/// </summary>
		[DllImport("MAPI32.DLL", EntryPoint="HrGetOneProp@12", CharSet=CharSet.Ansi)]
		public static extern int HrGetOneProp(IntPtr pmp, uint ulPropTag, out IntPtr ppProp);
		[DllImport("MAPI32.DLL", EntryPoint="HrSetOneProp@8", CharSet=CharSet.Ansi)]
		public static extern void HrSetOneProp(IntPtr pmp, IntPtr pprop);
		[DllImport("MAPI32.DLL", EntryPoint="MAPIInitialize@4", CharSet=CharSet.Ansi)]
		public static extern int MAPIInitialize(IntPtr lpMapiInit);
		[DllImport("MAPI32.DLL", EntryPoint="MAPILogonEx@20", CharSet=CharSet.Ansi)]
		public static extern int MAPILogonEx(UInt32 ulUIParam, [MarshalAs(UnmanagedType.LPWStr)] string lpszProfileName, [MarshalAs(UnmanagedType.LPWStr)] string lpszPassword, UInt32 flFlags, out IntPtr lppSession);
		[DllImport("MAPI32.DLL", EntryPoint = "MAPIFreeBuffer@4", CharSet = CharSet.Ansi)]
		public static extern void MAPIFreeBuffer32(IntPtr lpBuffer);
		[DllImport("MAPI32.DLL", EntryPoint = "MAPIFreeBuffer", CharSet = CharSet.Ansi)]
		public static extern void MAPIFreeBuffer64(IntPtr lpBuffer);
		/// <summary>
		/// Memory handed back by MAPI, such as the property from HrGetOneProp, must be released
		/// here rather than by Marshal.FreeHGlobal, since MAPI owns its allocator.
		/// </summary>
		public static void MAPIFreeBuffer(IntPtr lpBuffer)
        {
			var is64Bit = false;
			// With no current add-in module the host is taken as 32-bit, so the decorated entry
			// point is used.
			if (OBDELIXAddinModule.CurrentInstance != null &&
				OBDELIXAddinModule.CurrentInstance.HostBitness == OBDELIXHostBitness.Bitness64)
				is64Bit = true;
            // Calling the wrong entry point for the host's bitness fails with
            // EntryPointNotFoundException when the call is made.
            if (is64Bit)
				MAPIFreeBuffer64(lpBuffer);
			else
				MAPIFreeBuffer32(lpBuffer);
		}
	}
}
