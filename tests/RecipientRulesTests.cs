using ObroVik.AddIns.olOutgoingEmailChecker;
using Xunit;

namespace Tests
{
    public class RecipientRulesTests
    {
        /// <summary>
        /// An address in parentheses wins and the text before it becomes the name. An "SMTP:" or
        /// "EX:" prefix sets the type and is cut from the address. A bare "/O=" path counts as EX.
        /// A line with no address keeps it all as the name, with an empty type.
        /// </summary>
        [Theory]
        [InlineData("John Smith (john@contoso.example)", "john@contoso.example", "John Smith", "SMTP")]
        [InlineData("jane@contoso.example", "jane@contoso.example", "jane@contoso.example", "SMTP")]
        [InlineData("Boss (SMTP:boss@contoso.example)", "boss@contoso.example", "Boss", "SMTP")]
        [InlineData("Admin (EX:/O=ORG/OU=SITE/CN=ADMIN)", "/O=ORG/OU=SITE/CN=ADMIN", "Admin", "EX")]
        [InlineData("Team /O=ORG/CN=TEAM", "/O=ORG/CN=TEAM", "Team", "EX")]
        [InlineData("Nobody", "", "Nobody", null)]
        public void AddressParserSplitsNameAddressAndType(string line, string address, string name, string type)
        {
            var rec = AddressParser.ParseAddress(line);
            Assert.Equal(address, rec.EMailAddress);
            Assert.Equal(name, rec.DisplayName);
            // Null and empty types compare alike.
            Assert.Equal(type, string.IsNullOrEmpty(rec.AddressType) ? null : rec.AddressType);
        }

        [Fact]
        public void ValueListMatchesSubstringsIgnoringCaseAndNeverEmptyText()
        {
            var list = new ValueList { "cat", "Invoice" };
            Assert.True(list.FindValuesInText("Concatenate"));
            Assert.True(list.FindValuesInText("the INVOICE is here"));
            Assert.False(list.FindValuesInText("dog"));
            // Empty text gives false, and so does an empty list of strings.
            Assert.False(list.FindValuesInText(""));
            Assert.True(list.Contains("CAT"));
            Assert.False(list.FindValuesInStrings(new System.Collections.Generic.List<string>()));
        }
    }
}
