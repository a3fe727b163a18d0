/*
 * Provides list helpers and a mail account record. ListUtils adds extension methods that swap two
 * list items and join list values into delimited, optionally quoted text. ValueList is a string
 * list whose lookups ignore case, used to test whether any stored value occurs inside given text.
 * MailAccount holds account details, derives a display name from profile and account name, and
 * copies or resets its state field by field.
 */
using System.Collections.Generic;
using System.Text;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
  #region Utils
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public static class ListUtils
  {
    public static void Exchange<T>(this List<T> list, T object1, T object2)
    {
      // Both indexes are found before either write, so the swap works by first occurrence, e.g.
      // [A,B,C] with A and C becomes [C,B,A]. If either item is absent, IndexOf gives -1 and the
      // indexer assignment throws.
      int item1Index = list.IndexOf(object1);
      int item2Index = list.IndexOf(object2);

      list[item2Index] = object1;
      list[item1Index] = object2;
    }

    public static string ToDelimitedText(this System.Collections.IList Strings, string Delimiter)
    {
      return ToDelimitedText(Strings, Delimiter, string.Empty, false);
    }
    public static string ToDelimitedText(this System.Collections.IList Strings, string Delimiter, string QuoteMark)
    {
      return ToDelimitedText(Strings, Delimiter, QuoteMark, true);
    }
    public static string ToDelimitedText(this System.Collections.IList Strings, string Delimiter, string QuoteMark, bool QuoteSingleValue)
    {
      System.Text.StringBuilder res = new StringBuilder();

      // Quoting needs a non-empty quote mark, and then applies to several values or to a single
      // one only when QuoteSingleValue is set. For example, ["x","y"] with "," and "'" gives
      // 'x','y', while ["x"] through the three-argument overload gives 'x'.
      bool quoteValues = !string.IsNullOrEmpty(QuoteMark) && (Strings.Count > 1 || QuoteSingleValue);
      for (int i = 0; i < Strings.Count; i++)
      {
        if (i > 0) { res.Append(Delimiter); }
        if (quoteValues) { res.Append(QuoteMark); }
        res.Append(Strings[i].ToString());
        if (quoteValues) { res.Append(QuoteMark); }
      }
      return res.ToString();
    }
  }

  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class ValueList : List<string>
  {
    #region Overriden members
    /// <summary>
    /// Compares with the invariant culture, ignoring case. This method hides rather than overrides
    /// the base one, so a call through a List&lt;string&gt; reference still uses the case-sensitive
    /// List&lt;string&gt;.Contains.
    /// </summary>
    public bool Contains(string s)
    {
      foreach (string item in this)
      {
        if (string.Compare(item, s, System.StringComparison.InvariantCultureIgnoreCase) == 0) { return true; }
      }
      return false;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// This is a substring match, not a whole-word match, so "cat" is found in "Concatenate". Null
    /// or empty text never matches, and empty search values are skipped.
    /// </summary>
    public bool FindValuesInText(string s)
    {
      if (string.IsNullOrEmpty(s))
      {
        return false;
      }

      foreach (string item in this)
      {
        if (!string.IsNullOrEmpty(item) && s.IndexOf(item, System.StringComparison.InvariantCultureIgnoreCase) >= 0) 
        { 
          return true; 
        }
      }
      return false;
    }

    public bool FindValuesInStrings(List<string> strings)
    {
      // Each value is tested against each string in turn as a case-insensitive substring, so "cat"
      // matches "Concatenate". Empty values are skipped.
      if (strings.Count == 0) 
      { 
        return false; 
      }
      foreach (string item in this)
      {
        for (int i = 0; i < strings.Count; i++)
          if (!string.IsNullOrEmpty(item) && strings[i].IndexOf(item, System.StringComparison.InvariantCultureIgnoreCase) >= 0) 
          { 
            return true; 
          }
      }
      return false;
    }

    public void Assign(IEnumerable<string> source)
    {
      // Clearing first makes this a full replacement of the contents rather than an append.
      Clear();
      AddRange(source);
    }
    #endregion
  }
  #endregion

  #region Classes
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class MailAccount
  {
    #region Public fields
    public string longNameForLog;
    #endregion

    #region Public properties
    public string AccountName { get; set; }

    public string AccountNameLong
    {
      // For example, ProfileName "P1" and AccountName "A1" give "[P1] A1".
      get { return string.Format("[{0}] {1}", ProfileName, AccountName); }
    }

    public string AccountNumber { get; set; }

    public uint MiniUID { get; set; }

    public string ProfileName { get; set; }

    public string EMailAddress { get; set; }

    public bool Default { get; set; }

    public bool Valid { get; private set; }

    public string ExchangeMailboxServerName { get; private set; }

    public bool IsExchange { get; set; }
    #endregion

    #region Public methods
    public void Clear()
    {
      Default = false;
      AccountName = string.Empty;
      MiniUID = 0;
      EMailAddress = string.Empty;
      AccountNumber = string.Empty;
      ProfileName = string.Empty;
      IsExchange = false;
      ExchangeMailboxServerName = string.Empty;

      Valid = false;
    }

    public void Assign(MailAccount Source)
    {
      Default = Source.Default;
      AccountName = Source.AccountName;
      MiniUID = Source.MiniUID;
      EMailAddress = Source.EMailAddress;
      AccountNumber = Source.AccountNumber;
      ProfileName = Source.ProfileName;
      IsExchange = Source.IsExchange;
      ExchangeMailboxServerName = Source.ExchangeMailboxServerName;
      // Valid and ExchangeMailboxServerName have private setters, so copying from another instance
      // is one way to carry them over.
      Valid = Source.Valid;
    }

    public override string ToString()
    {
      return AccountNameLong;
    }

    public void SetEMailAddressExchange(string value)
    {
      const string NeedFind = "/O=";
      // Keeps the text from the first "/O=" onwards, matched ignoring case, so "x/o=Org/ou=Site"
      // becomes "/o=Org/ou=Site". If no match is found, EMailAddress is left unchanged.
      int index = value.IndexOf(NeedFind, System.StringComparison.CurrentCultureIgnoreCase);
      if (index >= 0)
      { 
        EMailAddress = value.Substring(index); 
      }
    }

    private void SetExchangeMailboxServerName(string value)
    {
      ExchangeMailboxServerName = value;
      // The account counts as Exchange exactly when a non-empty server name is set.
      IsExchange = !string.IsNullOrEmpty(ExchangeMailboxServerName);
    }
    #endregion
  }
  #endregion
}
