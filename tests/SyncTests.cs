/*
 * Exercises the download and upload buttons against the sync server started by box.StartServer.
 * Each test then checks the status list, the local tables and what the server stored under
 * received. Download has to run first, because it fills the config, section and account rows the
 * later steps use. Each case is then set up by editing rows directly through UI.Sql. The server
 * keeps uploaded installs in installs.xml and images in an images folder, both beneath received.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Fenvilia.Tests
{
    public class SyncTests
    {
        [Fact]
        public void Download_FillsConfigSectionsAndAccounts_AndASecondBringsNothingNew()
        {
            using (Sandbox box = new Sandbox())
            {
                box.StartServer();
                frmMain frm = box.StartWithSite();
                UI.Click(frm, "buttonDownload");
                // These counts follow from the server's data file: four config rows, three
                // sections and three accounts on a first download.
                Assert.Contains("Config list: 4 added, 0 updated.", UI.Status(frm));
                Assert.Contains("Section list: 3 added, 0 updated.", UI.Status(frm));
                Assert.Contains("Account list: 3 added, 0 updated.", UI.Status(frm));
                Assert.Equal("M25GRTR", UI.Text("Config", "UniqueID = 201", "Code"));
                Assert.Equal("AM1001", UI.Text("Account", "UniqueID = 1001", "AMRSN"));

                // Clearing the status list first lets the count below see only the second
                // download's lines.
                UI.Get<ListBox>(frm, "listBoxStatus").Items.Clear();
                UI.Click(frm, "buttonDownload");
                // All three lists report nothing new, because each request asks only for rows
                // stamped after what is already stored.
                Assert.Equal(3, UI.Status(frm).Split('\n').Count(s => s.EndsWith(": 0 added, 0 updated.")));
            }
        }

        [Fact]
        public void Download_WithAWrongPassword_ShowsTheServersError_AndChangesNothing()
        {
            using (Sandbox box = new Sandbox())
            {
                box.StartServer();
                frmMain frm = box.StartWithSite("wrong");
                UI.Click(frm, "buttonDownload");
                // The server answers a wrong password with e5 and its description, which the
                // status shows after the list's name.
                Assert.Contains("Account list: e5 Access Denied - invalid login credentials.", UI.Status(frm));
                // An empty first AccountCode and an empty first Code mean no row was stored in
                // either table.
                Assert.Equal("", UI.Text("Account", "1 = 1", "AccountCode"));
                Assert.Equal("", UI.Text("Config", "1 = 1", "Code"));
            }
        }

        [Fact]
        public void Download_AsksOnlyForWhatIsNewer_AndKeepsUnsentInstallFields()
        {
            using (Sandbox box = new Sandbox())
            {
                box.StartServer();
                frmMain frm = box.StartWithSite();
                UI.Click(frm, "buttonDownload");
                // Account 1001 gets a later stamp along with local edits, and account 2001's stamp
                // is pushed back to early in the year.
                UI.Sql("update Account set stamp_updated = '2026-11-03 09:00:00', NewMeterSN = 'NM-1', NewReading = 77, Name = 'old' where UniqueID = 1001");
                UI.Sql("update Account set stamp_updated = '2026-01-01 00:00:00' where UniqueID = 2001");

                UI.Click(frm, "buttonDownload");
                Assert.Contains("Account list: 0 added, 1 updated.", UI.Status(frm));
                // The asserts check that 1001's local edits, Name included, survive this download
                // unchanged.
                Assert.Equal("NM-1", UI.Text("Account", "UniqueID = 1001", "NewMeterSN"));
                Assert.Equal("77", UI.Text("Account", "UniqueID = 1001", "NewReading"));
                Assert.Equal("old", UI.Text("Account", "UniqueID = 1001", "Name"));
            }
        }

        [Fact]
        public void Sections_ListOnlyThoseWithAccounts_UnlessAllAreShown_AndTheChosenOneComesBack()
        {
            using (Sandbox box = new Sandbox())
            {
                box.StartServer();
                frmMain frm = box.StartWithSite();
                UI.Click(frm, "buttonDownload");
                ComboBox sections = UI.Get<ComboBox>(frm, "comboBoxSections");
                // Only North and South have accounts, so the third section is left out while
                // show-all is off.
                Assert.Equal(new[] { "North", "South" }, sections.Items.Cast<SectionCode>().Select(sc => sc.Code));

                UI.Choose(frm, "South", null);
                Assert.Equal(302, GlobalVars.iCurrentSectionID);
                // Choosing South stores 1 in Long1 of its config row 302, the section's UniqueID.
                Assert.Equal("1", UI.Text("Config", "UniqueID = 302", "Long1"));
                ListViewItem item = UI.Get<ListView>(frm, "listViewAccounts").Items.Cast<ListViewItem>().Single();
                Assert.Equal(new[] { "S-2001", "B. Brown", "7 Oak Ave", "Not complete" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

                UI.Choose(frm, "North", "N-1002");
                // Choosing North sets 302's Long1 back to 0, so the mark moves with the chosen
                // section.
                Assert.Equal("0", UI.Text("Config", "UniqueID = 302", "Long1"));
                Assert.Equal(1002, GlobalVars.iCurrentAccountID);

                UI.Get<CheckBox>(frm, "checkBoxShowAllSections").Checked = true;
                UI.Click(frm, "buttonSaveSettings");
                // Saving with show-all checked refills the box at once with all three sections.
                Assert.Equal(3, sections.Items.Count);

                frm = box.Start();
                // After a restart, North, the section last chosen, is selected again and its two
                // accounts are listed.
                Assert.Equal("North", ((SectionCode)UI.Get<ComboBox>(frm, "comboBoxSections").SelectedItem).Code);
                Assert.Equal(2, UI.Get<ListView>(frm, "listViewAccounts").Items.Count);
            }
        }

        [Fact]
        public void Upload_SendsAccountsMarkedComplete_AndSetsTheirStatus()
        {
            using (Sandbox box = new Sandbox())
            {
                box.StartServer();
                frmMain frm = box.StartWithSite();
                UI.Click(frm, "buttonDownload");
                // Account 1001 is marked complete with a known change stamp. Account 9999 is also
                // marked complete, but the server has no such account.
                UI.Sql("update Account set Status = 1, NewMeterSN = 'NM-1', stamp_status_change = '2026-12-01 10:00:00' where UniqueID = 1001");
                UI.Sql("insert into Account (UniqueID, AccountCode, MeterSN, Status) values (9999, 'X', 'M', 1)");
                // The image folder is removed, so the upload also has to run with no folder to
                // read images from.
                Directory.Delete(Globals.sImageFolder);

                UI.Click(frm, "buttonUpload");
                // After the upload, the accepted install has status 2 and the one the server
                // refused with e9 has 3. Account 1002, never marked, stays at 0.
                Assert.Equal("2", UI.Text("Account", "UniqueID = 1001", "Status"));
                Assert.Equal("3", UI.Text("Account", "UniqueID = 9999", "Status"));
                Assert.Equal("0", UI.Text("Account", "UniqueID = 1002", "Status"));
                Assert.Contains("Install 9999: e9", UI.Status(frm));
                string sInstalls = File.ReadAllText(Path.Combine(box.sFolder, "received", "installs.xml"));
                Assert.Contains("ID=\"1001\" nSN=\"NM-1\" oSN=\"MS1001\"", sInstalls);
                // The Stamp sent is the row's stamp_status_change, not the time of the upload.
                Assert.Contains("Stamp=\"2026-12-01 10:00:00\"", sInstalls);
                // A refused install is not written to installs.xml.
                Assert.DoesNotContain("ID=\"9999\"", sInstalls);
            }
        }

        [Fact]
        public void Upload_SendsImages_RemovesThoseAccepted_AndKeepsThoseRefused()
        {
            using (Sandbox box = new Sandbox())
            {
                box.StartServer();
                frmMain frm = box.StartWithSite();
                UI.Click(frm, "buttonDownload");
                string sAccepted = Path.Combine(Globals.sImageFolder, "0000100101120000.jpg");
                // A byte above 127 checks that the image arrives byte for byte after passing
                // through the form field.
                File.WriteAllBytes(sAccepted, new byte[] { 1, 2, 250 });
                // More refusals than the connections a host is given: each refused reply must let its connection go
                for (int i = 1; i <= 3; i++)
                {
                    File.WriteAllBytes(Path.Combine(Globals.sImageFolder, "000099990" + i + "120000.jpg"), new byte[] { 1, 2, 3 });
                }

                UI.Click(frm, "buttonUpload");
                Assert.False(File.Exists(sAccepted));
                Assert.Equal(new byte[] { 1, 2, 250 }, File.ReadAllBytes(Path.Combine(box.sFolder, "received", "images", "0000100101120000.jpg")));
                for (int i = 1; i <= 3; i++)
                {
                    Assert.True(File.Exists(Path.Combine(Globals.sImageFolder, "000099990" + i + "120000.jpg")));
                    // The server replies !ed when a form's descr is empty, and the status shows
                    // that code followed by a description.
                    Assert.Contains("Image 000099990" + i + "120000.jpg: edDescr is empty.", UI.Status(frm));
                }
            }
        }
    }
}
