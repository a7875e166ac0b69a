using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using EVLEVAN.DataBoss;
using Xunit;

namespace DataBoss.Tests
{
    public class ActStandInTests
    {
        private static ActFramework LogOn()
        {
            var actfm = new ActFramework();
            actfm.LogOn(TestPad.Make(TestFolder.Make()), "Admin", "");
            return actfm;
        }

        [Fact]
        public void WritePhoneNumberStoresTheMaskedNumberOnTheContact()
        {
            ActFramework actfm = LogOn();
            Contact contact = actfm.Contacts.CreateContact();
            contact.FullName = "Jane Doe";

            string error = PhoneNumber.WritePhoneNumber(actfm, contact, "Phone", "555.123.4567");
            contact.Update();

            Assert.Equal("", error);
            ContactList stored = actfm.Contacts.GetContactsByID(null, new[] { contact.ID });
            Assert.Equal(1, stored.Count);
            Assert.Equal("(555) 123-4567", stored[0].Fields["Phone", FieldNameType.InternalName]);
            Assert.Equal("Jane Doe", stored[0].FullName);
        }

        [Fact]
        public void WritePhoneNumberToAFieldTheRecordLacksReturnsTheErrorAndWritesNothing()
        {
            ActFramework actfm = LogOn();
            Contact contact = actfm.Contacts.CreateContact();

            string error = PhoneNumber.WritePhoneNumber(actfm, contact, "Pager", "555 123 4567");
            contact.Update();

            Assert.Contains("Pager", error);
            Assert.Null(actfm.Contacts.GetContactsByID(null, new[] { contact.ID })[0].Fields["Phone", FieldNameType.InternalName]);
        }
    }
}
