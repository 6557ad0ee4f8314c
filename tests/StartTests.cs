/*
 * Checks what a start leaves behind and what later starts read back: folders, the database and its
 * schema, settings saved from the Settings page, and the newest-stamp query. Each test works
 * inside a Sandbox and calls box.Start again to stand for a restart. Anything asserted after that
 * call therefore had to come from disk or the database, not from the form in memory.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Fenvilia.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStart_CreatesFoldersAndDatabaseWithSchema_AndTheNextStartOpensIt()
        {
            using (Sandbox box = new Sandbox())
            {
                box.Start();
                Assert.True(Directory.Exists(Globals.sImageFolder));
                Assert.True(File.Exists(Definitions.defDatabaseFolder + Definitions.defDatabaseName));
                Assert.NotNull(Globals.dMeterModel);

                // The tables hold every column that the given inserts name
                string sErrMessage = "";
                int iErrCode = 0, iCountUpdated = 0, iCountAdded = 0;
                // Writing one config row and one account row through the database interface fails
                // if the fresh schema lacks a column these inserts name. sErrMessage is passed as
                // the assert message, so a failure says which column.
                ConfigItemClass ci = new ConfigItemClass { iUniqueID = 7, iConfigID = 8001, sCode = "R1", sStampUpdated = "2026-11-02 08:00:00" };
                AccountItemClass ai = new AccountItemClass { iUniqueID = 9, sAccountCode = "A-9" };
                Assert.True(GlobalVars.dbi.ConfigItemAddorUpdate(ci, ref sErrMessage, ref iErrCode, ref iCountUpdated, ref iCountAdded), sErrMessage);
                Assert.True(GlobalVars.dbi.AccountItemAddorUpdate(ai, ref sErrMessage, ref iErrCode, ref iCountUpdated, ref iCountAdded), sErrMessage);
                // Setting row 1031 holds the camera name that the next start loads into
                // Globals.sSelectedCameraName.
                UI.Sql("insert into Setting (SettingID, Code) values (1031, 'cam')");

                // The second start must open the existing database rather than create a new one,
                // or the rows just written would be gone.
                box.Start();
                Assert.Equal("A-9", UI.Text("Account", "UniqueID = 9", "AccountCode"));
                Assert.Equal("R1", UI.Text("Config", "UniqueID = 7", "Code"));
                Assert.Equal("cam", Globals.sSelectedCameraName);
            }
        }

        [Fact]
        public void Settings_SavedOnTheSettingsPage_AreUsedAtOnce_AndComeBackAfterARestart()
        {
            using (Sandbox box = new Sandbox())
            {
                string sPort = box.File("gps.nmea", "");
                frmMain frm = box.Start();
                // GPS is not enabled yet, so the GPS button starts disabled.
                Assert.False(UI.Get<Button>(frm, "buttonGPS").Enabled);
                UI.Get<TextBox>(frm, "textBoxSiteID").Text = "125";
                UI.Get<TextBox>(frm, "textBoxLogin").Text = "installer";
                // A password holding a single quote checks that such text survives saving and
                // loading.
                UI.Get<TextBox>(frm, "textBoxPassword").Text = "it's";
                UI.Get<CheckBox>(frm, "checkBoxShowAllSections").Checked = true;
                UI.Get<CheckBox>(frm, "checkBoxRtoLReading").Checked = true;
                UI.Get<CheckBox>(frm, "checkBoxGPSEnabled").Checked = true;
                UI.Get<TextBox>(frm, "textBoxGPSCommPort").Text = sPort;
                UI.Click(frm, "buttonSaveSettings");

                // These asserts run before any restart, so saving applies the settings at once:
                // the globals change, the GPS button enables and the new-reading box turns right
                // to left.
                Assert.Equal("125", Globals.sSiteID);
                Assert.True(Globals.bShowAllSections);
                Assert.True(UI.Get<Button>(frm, "buttonGPS").Enabled);
                Assert.Equal(RightToLeft.Yes, UI.Get<TextBox>(frm, "textBoxNewReading").RightToLeft);

                // Clearing the globals first means the values checked after the restart can only
                // have been read back from the stored settings.
                Globals.sLogin = Globals.sPassword = Globals.sGPSCommPort = "";
                Globals.bRtoLReading = Globals.bGPSEnabled = false;
                frm = box.Start();
                Assert.Equal("125", UI.Get<TextBox>(frm, "textBoxSiteID").Text);
                Assert.Equal("installer", Globals.sLogin);
                Assert.Equal("it's", Globals.sPassword);
                Assert.Equal(sPort, Globals.sGPSCommPort);
                Assert.True(Globals.bRtoLReading && Globals.bGPSEnabled && Globals.bShowAllSections);
            }
        }

        [Fact]
        public void SavingSettingsAgain_UpdatesTheirRows()
        {
            using (Sandbox box = new Sandbox())
            {
                frmMain frm = box.Start();
                UI.Get<TextBox>(frm, "textBoxSiteID").Text = "1";
                UI.Click(frm, "buttonSaveSettings");
                UI.Get<TextBox>(frm, "textBoxSiteID").Text = "2";
                UI.Click(frm, "buttonSaveSettings");

                // Both saves wrote SettingID 1022. Deleting only the row with Code '2' leaves
                // none, so the second save updated the first row instead of adding another.
                UI.Sql("delete from Setting where SettingID = 1022 and Code = '2'");
                Assert.Equal("", UI.Text("Setting", "SettingID = 1022", "Code"));
            }
        }

        [Fact]
        public void SelectMaxStampUpdate_IsEmptyOnAnEmptyTable_AndTheNewestStampOtherwise()
        {
            using (Sandbox box = new Sandbox())
            {
                box.Start();
                string sStamp = "x", sErrMessage = "";
                int iErrCode = 0;
                // sStamp starts as x, so the assert proves the call writes an empty string for an
                // empty table while still returning true.
                Assert.True(GlobalVars.dbi.SelectMaxStampUpdate("Config", "1 = 1", ref sStamp, ref sErrMessage, ref iErrCode));
                Assert.Equal("", sStamp);

                UI.Sql("insert into Config (UniqueID, ConfigID, stamp_updated) values (1, 8001, '2026-11-03 07:30:05')");
                // The older row is inserted second, so the result has to be the largest stamp and
                // not that of the last row added.
                UI.Sql("insert into Config (UniqueID, ConfigID, stamp_updated) values (2, 8001, '2026-11-02 08:00:00')");
                Assert.True(GlobalVars.dbi.SelectMaxStampUpdate("Config", "1 = 1", ref sStamp, ref sErrMessage, ref iErrCode));
                Assert.Equal("2026-11-03 07:30:05", sStamp);
            }
        }
    }
}
