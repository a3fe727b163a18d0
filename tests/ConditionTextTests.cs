using ObroVik.AddIns.olOutgoingEmailChecker;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Issue 7: the condition descriptions split into the parts ViewRuleDetails and frmRule
    /// expect, and the error texts format with the arguments Mail2Send.Save2Errors passes.
    /// </summary>
    public class ConditionTextTests
    {
        [Fact]
        public void DescriptionsSplitAndErrorTextsFormat()
        {
            foreach (ConditionDescr cd in Consts.CondDescrs)
            {
                bool takesValues = cd.DialogType != "dlgNot";
                foreach (string name in new[] { cd.Name, cd.NameMultiOr, cd.NameMultiAnd, cd.NameNot, cd.NameNotMultiOr, cd.NameNotMultiAnd })
                {
                    Assert.False(string.IsNullOrEmpty(name), cd.Type);
                    string[] parts = name.Split('~');
                    Assert.True(parts.Length == (takesValues ? 3 : 1), cd.Type + ": " + name);
                    foreach (string part in parts)
                    {
                        int open = part.IndexOf('[');
                        Assert.True(open < 0 ? part.IndexOf(']') < 0 : part.IndexOf(']', open) > open, cd.Type + ": " + name);
                    }
                }

                // dlgNot errors are shown unformatted; the account's and the size's take two
                // arguments (the not-account one only the mail's account), the others one.
                string[] errors = { cd.Condition4One, cd.Condition4Multi, cd.ConditionNot4One, cd.ConditionNot4Multi };
                for (int i = 0; i < errors.Length; i++)
                {
                    Assert.False(string.IsNullOrEmpty(errors[i]), cd.Type);
                    if (!takesValues)
                    {
                        Assert.True(errors[i].IndexOfAny(new[] { '{', '}' }) < 0, cd.Type + ": " + errors[i]);
                        continue;
                    }
                    bool two = cd.Type == "ctAttachmentsSizeLessThan" || (cd.Type == "ctAccount" && i < 2);
                    string text = two ? string.Format(errors[i], "P0", "P1") : string.Format(errors[i], "P0");
                    Assert.True(text.Contains("P0"), cd.Type + ": " + errors[i]);
                }
            }
        }
    }
}
