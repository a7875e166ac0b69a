using System.IO;
using System.Linq;
using Act.Framework;
using Act.Framework.Database;
using EntityImporter = EVLEVAN.DataBoss.Import.MutableEntity;
using Xunit;

namespace DataBoss.Tests
{
    /// <summary>
    /// The log-on, lock and field-adding steps of the entity import, which run through the
    /// Import.Module helpers (export folder and package as in EntityImportTests).
    /// </summary>
    public class ModuleTests
    {
        [Fact]
        public void ImportAddsSourceIdOfGuidLengthUnlocksAndLogsInTheImportFolder()
        {
            string folder = EntityImportTests.ExportFolder();
            string pad = TestPad.Make(folder);

            new EntityImporter().Import(EntityImportTests.Package(folder, pad), true, false);

            ActFramework act = EntityImportTests.LogOn(pad);
            FieldDescriptor sourceId = act.Fields.GetFields(RecordType.Contact).Cast<FieldDescriptor>().Single(f => f.Alias == "SOURCE_ID");
            Assert.Equal(36, ((LengthAttribute)sourceId.Attributes[FieldProperty.Length]).Length);
            Assert.Equal(DatabaseLockType.None, act.Database.RetrieveDatabaseLockInfo().LockType);
            Assert.True(File.Exists(folder + "CONTACTS - Before Starting the Import.log"));
        }

        [Fact]
        public void WhenTheFieldCannotBeAddedTheLockIsStillReleased()
        {
            string folder = EntityImportTests.ExportFolder();
            string pad = TestPad.Make(folder);
            // A field already named SOURCE_ID under another alias: the import does not find it by
            // its alias, and adding it again fails.
            ActFramework act = EntityImportTests.LogOn(pad);
            act.Database.LockDatabase(DatabaseLockReason.Import);
            act.Fields.Save(new FieldDescriptor("SOURCE_ID", RecordType.Contact, FieldDataType.Character) { Alias = "OLD_SOURCE" });
            act.Database.UnlockDatabase();
            act.LogOff();

            // The rows then stop on the missing SOURCE_ID; that is not what this test is about.
            Record.Exception(() => new EntityImporter().Import(EntityImportTests.Package(folder, pad), true, false));

            act = EntityImportTests.LogOn(pad);
            Assert.Equal(DatabaseLockType.None, act.Database.RetrieveDatabaseLockInfo().LockType);
            Assert.DoesNotContain(act.Fields.GetFields(RecordType.Contact).Cast<FieldDescriptor>(), f => f.Alias == "SOURCE_ID");
        }
    }
}
