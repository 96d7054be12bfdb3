/*
 * Covers the ini file wrapper, the aliases of SqlEnum and the Krypt routine; none of these tests
 * uses the database.
 */
using System;
using System.IO;
using Shared.BL.SOLLETOR;
using Shared.DA.Common;
using Xunit;

namespace Backend.Tests
{
    public class SharedLayerTests
    {
        [Fact]
        public void IniValuesGoThroughSectionAndKeyEnums()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            // The value is written with spaces around it, so the read below shows that " 3306 "
            // comes back trimmed as "3306".
            File.WriteAllText(path, "[database]\r\nPORT = 3306 \r\n");
            try
            {
                BLSolletorIni ini = new BLSolletorIni(path);
                Assert.Equal("3306", ini.GetValue(EnumIniSections.Database, EnumIniKeys.Port));
                // A key absent from the file yields an empty string, not null.
                Assert.Equal(string.Empty, ini.GetValue(EnumIniSections.Database, EnumIniKeys.Server));
                ini.SetValue(EnumIniSections.Update, EnumIniKeys.UpdateServiceSyncUser, "*RSE");
                // New instances read the file again, so the written value must be on disk and the
                // untouched Port entry kept.
                Assert.Equal("*RSE", new BLSolletorIni(path).GetValue(EnumIniSections.Update, EnumIniKeys.UpdateServiceSyncUser));
                Assert.Equal("3306", new BLSolletorIni(path).GetValue(EnumIniSections.Database, EnumIniKeys.Port));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void SqlEnumAliasesReachTheSelectAndUpdateBranches()
        {
            Assert.Equal(SqlEnum.Select, SqlEnum.SELECT);
            Assert.Equal(SqlEnum.Select, SqlEnum.Get);
            Assert.Equal(SqlEnum.Update, SqlEnum.UPDATE);
            Assert.Equal(SqlEnum.Update, SqlEnum.SELECT_UPDATE);
        }

        [Fact]
        public void KryptIsItsOwnInverse()
        {
            BLCrypt crypt = new BLCrypt();
            // Applying Krypt twice must return the input, so one call both encrypts and decrypts;
            // null passes through as null.
            string stored = crypt.Krypt("geheim!42");
            Assert.NotEqual("geheim!42", stored);
            Assert.Equal("geheim!42", crypt.Krypt(stored));
            Assert.Null(crypt.Krypt(null));
        }
    }
}
