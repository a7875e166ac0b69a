/*
 * Holds the five parts of a person's name for an ACT contact, collapsing runs of spaces as each
 * part is set. It builds display strings from those parts and writes them into a Contact.
 */
using Act.Framework.Contacts;
using System;

namespace EVLEVAN.DataBoss.Import
{
    class ContactName
    {
        private string firstname;
        private string middlename;
        private string lastname;
        private string prefix;
        private string suffix;

        public string FIRST_NAME
        {
            get { return firstname; }
            set { firstname = RemoveDoubleSpaces(value); } 
        }
        public string MIDDLE_NAME
        {
            get { return middlename; }
            set { middlename = RemoveDoubleSpaces(value); }
        }
        public string LAST_NAME
        {
            get { return lastname; }
            set { lastname = RemoveDoubleSpaces(value); }
        }
        public string NAME_PREFIX
        {
            get { return prefix; }
            set { prefix = RemoveDoubleSpaces(value); }
        }
        public string NAME_SUFFIX
        {
            get { return suffix; }
            set { suffix = RemoveDoubleSpaces(value); }
        }

        /// <summary>
        /// Collapses runs of spaces to one, for example "a    b" becomes "a  b" after the first
        /// Replace and "a b" after the loop. A null value throws NullReferenceException, so every
        /// setter needs a non-null string.
        /// </summary>
        private string RemoveDoubleSpaces(string valueIn)
        {
            var temp = valueIn.Replace("  ", " ");

            while (temp.Contains("  "))
            {
                temp = temp.Replace("  ", " ");
            }

            return temp;
        }
        public override string ToString()
        {
            var temp = "";
            // Example: first "Ann", middle "", last "Lee", prefix "Dr" and suffix "Jr" give "Ann
            // Lee", then "Dr Ann  Lee", then "Dr Ann  Lee, Jr". The final Replace turns this into
            // "Dr Ann Lee, Jr".
            temp = string.Format("{0} {1} {2}", FIRST_NAME, MIDDLE_NAME, LAST_NAME);
            if (NAME_PREFIX != string.Empty)
                temp = string.Format("{0} {1}", NAME_PREFIX, temp);
            if (NAME_SUFFIX != null && NAME_SUFFIX != string.Empty)
                temp = string.Format("{0}, {1}", temp, NAME_SUFFIX);

            return temp.Replace("  "," ").Trim();
        }
        public string FirstLast()
        {
            // Unlike the other formatters this neither trims nor collapses spaces, so an empty
            // first name gives " Lee".
            return string.Format("{0} {1}", FIRST_NAME, LAST_NAME);
        }
        public string FirstMiddleLast()
        {
            return String.Format("{0} {1} {2}", FIRST_NAME, MIDDLE_NAME, LAST_NAME).Replace("  "," ").Trim();
        }
        public void SetNameParts(Contact contact)
        {
            // Passes the joined full name together with the separate parts; the prefix and suffix
            // are not written.
            contact.Name.SetName(FirstMiddleLast(), FIRST_NAME, MIDDLE_NAME, LAST_NAME);
        }

    }
}
