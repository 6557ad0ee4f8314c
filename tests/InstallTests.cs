/*
 * Drives the install workflow end to end through the main form. Each test builds a Sandbox,
 * downloads the server's lists, opens an account and works the Install page controls. It then
 * checks what reached the database, the image folder or the server's received installs.xml.
 * OpenAccount holds the shared setup and has to run before any install control is touched, because
 * an account must be chosen first. GPS cases feed NMEA text through a file given as the comm port.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Fenvilia.Tests
{
    public class InstallTests
    {
        // The stand-in server's accounts downloaded, the account open on the Install page; with
        // NMEA text, GPS enabled on a comm port file that holds it
        private static frmMain OpenAccount(Sandbox box, string sAccountCode, string sNmea = null)
        {
            box.StartServer();
            frmMain frm = box.StartWithSite();
            if (sNmea != null)
            {
                // Saving the settings after filling these boxes puts the GPS comm port into
                // effect; StartTests shows that saved settings apply at once.
                UI.Get<CheckBox>(frm, "checkBoxGPSEnabled").Checked = true;
                UI.Get<TextBox>(frm, "textBoxGPSCommPort").Text = box.File("gps.nmea", sNmea);
                box.SaveSettings(frm);
            }
            // Download has to come before Choose, because the section and account lists it picks
            // from are filled by the download.
            UI.Click(frm, "buttonDownload");
            UI.Choose(frm, "North", sAccountCode);
            return frm;
        }

        [Fact]
        public void Install_SavedWithScanAndGps_ComesBackAfterARestart_AndMarkCompleteIsUploaded()
        {
            using (Sandbox box = new Sandbox())
            {
                box.File("barcodes.txt", "AMR-777\n");
                // The $GPRMC line is passed over. In the $GPGGA line, 4807.038 N is 48 degrees
                // 7.038 minutes, so 48 + 7.038/60 = 48.117300, and 01131.000 W is 11 + 31/60 =
                // 11.516667, negated for west.
                frmMain frm = OpenAccount(box, "N-1001", "$GPRMC,x\n$GPGGA,123519,4807.038,N,01131.000,W,1,08,0.9,545.4,M,46.9,M,,*47\n");

                UI.Get<TextBox>(frm, "textBoxNewMeterSN").Text = "NM-5";
                // Scanning is expected to put AMR-777, the first line of barcodes.txt, into
                // textBoxNewAMRSN, as the assert after the restart shows.
                UI.Click(frm, "buttonScanAMRSN");
                UI.Get<TextBox>(frm, "textBoxNewRoute").Text = "R09";
                UI.Get<ComboBox>(frm, "comboBoxResolution").SelectedItem = "10 Gallons";
                UI.Get<TextBox>(frm, "textBoxNewReading").Text = "00042";
                UI.Click(frm, "buttonGPS");
                UI.Click(frm, "buttonSave");

                // Starting again and choosing the same account proves the fields come back from
                // the database, not from the open form. The reading typed as 00042 returns as 42,
                // and the old reading 1234 is the downloaded account's.
                frm = box.Start();
                UI.Choose(frm, "North", "N-1001");
                Assert.Equal("NM-5", UI.Get<TextBox>(frm, "textBoxNewMeterSN").Text);
                Assert.Equal("AMR-777", UI.Get<TextBox>(frm, "textBoxNewAMRSN").Text);
                Assert.Equal("R09", UI.Get<TextBox>(frm, "textBoxNewRoute").Text);
                Assert.Equal("10 Gallons", UI.Get<ComboBox>(frm, "comboBoxResolution").SelectedItem);
                Assert.Equal("1234", UI.Get<TextBox>(frm, "textBoxOldReading").Text);
                Assert.Equal("42", UI.Get<TextBox>(frm, "textBoxNewReading").Text);
                Assert.Equal("48.117300", UI.Get<TextBox>(frm, "textBoxLatitude").Text);
                Assert.Equal("-11.516667", UI.Get<TextBox>(frm, "textBoxLongitude").Text);

                // Marking complete gives the account a status the list shows in its fourth column,
                // and the upload sends it as Status 1.
                UI.Click(frm, "buttonMarkComplete");
                Assert.Equal("Marked complete", UI.Get<ListView>(frm, "listViewAccounts").Items[0].SubItems[3].Text);
                UI.Click(frm, "buttonUpload");
                string sInstalls = File.ReadAllText(Path.Combine(box.sFolder, "received", "installs.xml"));
                // The upload's fields land as attributes of an install element in the received
                // installs.xml. The old serials, route and reading are the downloaded account's;
                // the new ones were typed or scanned on the page.
                Assert.Contains("nSN=\"NM-5\" oSN=\"MS1001\" nAMR=\"AMR-777\" oAMR=\"AM1001\" nRouteID=\"R09\" oRouteID=\"R01\" ResolID=\"102\" oReading=\"1234\" nReading=\"42\" Status=\"1\"", sInstalls);
                // Stamp is matched only up to the day, since the exact time of saving varies from
                // run to run.
                Assert.Contains("Lat=\"48.117300\" Long=\"-11.516667\" Extra=\"FFFFFFFFFFFF\" Stamp=\"" + DateTime.Now.ToString("yyyy-MM-dd"), sInstalls);
            }
        }

        [Fact]
        public void MeterModel_IsTheTablesDescription_ElseTheMeterTypeCode()
        {
            using (Sandbox box = new Sandbox())
            {
                frmMain frm = OpenAccount(box, "N-1001");
                // N-1001's meter type has a description in the downloaded tables. N-1002's type X9
                // has none, so the bare code is shown instead.
                Assert.Contains("Meter model: RTR M25 5/8 or 3/4 in Disc", UI.Get<TextBox>(frm, "textBoxAccountDetails").Text);
                UI.Choose(frm, "North", "N-1002");
                // Newlines are normalized so the match can require the line to end right after X9,
                // whatever Environment.NewLine is.
                Assert.Contains("Meter model: X9\r\n", UI.Get<TextBox>(frm, "textBoxAccountDetails").Text.Replace(Environment.NewLine, "\r\n"));
            }
        }

        [Fact]
        public void Save_WithALetterInAReading_IsRefused_AndSavesNothing()
        {
            using (Sandbox box = new Sandbox())
            {
                frmMain frm = OpenAccount(box, "N-1001");
                UI.Get<TextBox>(frm, "textBoxNewMeterSN").Text = "NM-5";
                UI.Get<TextBox>(frm, "textBoxNewReading").Text = "12a4";
                // The reading is checked before anything is written: NewMeterSN stays empty though
                // NM-5 was typed, and Status stays 0.
                UI.Click(frm, "buttonMarkComplete");
                Assert.Contains("New reading must be a whole number of up to 5 digits.", UI.Status(frm));
                Assert.Equal("", UI.Text("Account", "UniqueID = 1001", "NewMeterSN"));
                Assert.Equal("0", UI.Text("Account", "UniqueID = 1001", "Status"));
            }
        }

        [Fact]
        public void GpsButton_WithNoPositionToRead_SaysSo_AndKeepsTheBoxes()
        {
            using (Sandbox box = new Sandbox())
            {
                // Fix quality 0 in the seventh field means no fix, so no position can be read from
                // this sentence.
                frmMain frm = OpenAccount(box, "N-1001", "$GPGGA,123519,,,,,0,00,,,M,,M,,*47\n");
                // A value typed beforehand must survive the failed read unchanged.
                UI.Get<TextBox>(frm, "textBoxLatitude").Text = "1.5";

                UI.Click(frm, "buttonGPS");
                Assert.Contains("No GPS position could be read from " + Globals.sGPSCommPort, UI.Status(frm));
                Assert.Equal("1.5", UI.Get<TextBox>(frm, "textBoxLatitude").Text);
            }
        }

        [Fact]
        public void AddImage_MakesTheImageFolderAgain_KeepsSnapshotsNamedAfterTheShownAccount_AndRemembersTheCamera()
        {
            using (Sandbox box = new Sandbox())
            {
                box.Cameras("cam1", "cam2");
                frmMain frm = OpenAccount(box, "N-1001");
                // Deleting the image folder after start checks that adding an image creates the
                // folder again.
                Directory.Delete(Globals.sImageFolder);

                Assert.Equal("64x48", UI.AddImages(frm, 1, 2));

                string[] aNames = Directory.GetFiles(Globals.sImageFolder).Select(Path.GetFileName).OrderBy(s => s).ToArray();
                Assert.Equal(2, aNames.Length);
                // A name is the account's UniqueID in eight digits, then a two-digit image number,
                // then six more digits. The two snapshots get 01 and 02.
                Assert.Matches("^0000100101[0-9]{6}\\.jpg$", aNames[0]);
                Assert.Matches("^0000100102[0-9]{6}\\.jpg$", aNames[1]);
                // The camera last used is kept in Setting row 1031 and in
                // Globals.sSelectedCameraName; StartTests shows a later start reads that row back.
                Assert.Equal("cam2", UI.Text("Setting", "SettingID = 1031", "Code"));
                Assert.Equal("cam2", Globals.sSelectedCameraName);
            }
        }

        [Fact]
        public void ImageNumbers_CountOnlyTheAccountsOwnImages_AndTheNinthIsKept()
        {
            using (Sandbox box = new Sandbox())
            {
                box.Cameras("cam1");
                frmMain frm = OpenAccount(box, "N-1001");
                for (int i = 1; i <= 8; i++)
                {
                    // Images 01 to 08 belong to account 1001, and one numbered 09 belongs to
                    // account 1002, which must not count toward 1001's next number.
                    File.WriteAllText(Path.Combine(Globals.sImageFolder, "000010010" + i + "120000.jpg"), "");
                }
                File.WriteAllText(Path.Combine(Globals.sImageFolder, "0000100209120000.jpg"), "");
                Assert.Equal("64x48", UI.AddImages(frm, 0, 1));

                // Exactly one 09 file for 1001 means the new image took the number after 08. Had
                // 1002's file been counted, the count would be nine and the new number 10.
                Assert.Single(Directory.GetFiles(Globals.sImageFolder, "0000100109*.jpg"));
            }
        }
    }
}
