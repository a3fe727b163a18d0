/*
 * Maps Outlook releases to their major version numbers; zero marks an unrecognized version.
 */
using System;

namespace ObroVik.AddIns.Common.OL
{
    /// <summary>
    /// Microsoft Outlook Version
    /// </summary>
    public enum OutlookVersion
    {
        OUTLOOK_2000 = 9,
        OUTLOOK_2002 = 10,
        OUTLOOK_2003 = 11,
        OUTLOOK_2007 = 12,
        OUTLOOK_2010 = 14,
        OUTLOOK_2013 = 15,
        /// <summary>
        /// Zero is the enum's default, so an unassigned value reads as UnknownVersion.
        /// </summary>
        UnknownVersion = 0
    }
}
