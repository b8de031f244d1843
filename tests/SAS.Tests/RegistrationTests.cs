/*
 * Each Register call leaves out or spoils one input and must return the matching resource message;
 * after all four refusals ReadLicenseInfo must come back empty, so nothing was stored.
 */
using SAS.Properties;
using Xunit;

namespace SAS.Tests
{
    public class RegistrationTests : TempFolderTests
    {
        [Fact]
        public void RegistrationRefusesMissingFieldsAndAWrongKeyAndKeepsNoLicence()
        {
            Assert.Equal(Resources.RegistrationForm_MsgNameMissing, RegistrationForm.Register("", "jan@example.org", "0123456789"));
            Assert.Equal(Resources.RegistrationForm_MsgEmailMissing, RegistrationForm.Register("Jan Jansen", "", "0123456789"));
            Assert.Equal(Resources.RegistrationForm_MsgKeyMissing, RegistrationForm.Register("Jan Jansen", "jan@example.org", ""));
            // A key of 40 characters is present but not accepted.
            Assert.Equal(Resources.RegistrationForm_MsgKeyInvalid, RegistrationForm.Register("Jan Jansen", "jan@example.org", "0123456789ABCDEF0123456789ABCDEF01234567"));
            Assert.Empty(RegistrationForm.ReadLicenseInfo());
        }
    }
}
