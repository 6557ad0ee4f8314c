using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenvilia.Tests
{
    /// <summary>
    /// A fresh folder for the program's database and images, with the device stand-ins pointed
    /// into it, and the main window started there as Program.Main starts it.
    /// </summary>
    class Sandbox : IDisposable
    {
        public string sFolder = Path.Combine(Path.GetTempPath(), "fenvilia-" + Guid.NewGuid().ToString("N"));
        public SyncServer.SyncServer server;
        private string sServerURL;

        public Sandbox()
        {
            Definitions.defDatabaseFolder = sFolder + "/";
            Globals.sImageFolder = Path.Combine(sFolder, "images");
            Environment.SetEnvironmentVariable("FENVILIA_CAMERA_FOLDER", Path.Combine(sFolder, "cameras"));
            Environment.SetEnvironmentVariable("FENVILIA_BARCODE_FILE", Path.Combine(sFolder, "barcodes.txt"));
        }

        public string File(string sName, string sText)
        {
            Directory.CreateDirectory(sFolder);
            string sPath = Path.Combine(sFolder, sName);
            System.IO.File.WriteAllText(sPath, sText);
            return sPath;
        }

        public void Cameras(params string[] aNames)
        {
            Directory.CreateDirectory(Path.Combine(sFolder, "cameras"));
            foreach (string sName in aNames)
            {
                using (Bitmap bmp = new Bitmap(64, 48))
                {
                    bmp.Save(Path.Combine(sFolder, "cameras", sName + ".png"));
                }
            }
        }

        // Starts the stand-in sync server on a free port and points the program's setting at it.
        public void StartServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int iPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new SyncServer.SyncServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyncData.xml"), Path.Combine(sFolder, "received"));
            server.Start(iPort);
            sServerURL = "http://127.0.0.1:" + iPort + "/";
        }

        public frmMain Start()
        {
            frmMain frm = new frmMain();
            PointAtServer();
            return frm;
        }

        // Mono reads the program's appSettings once a process, so the tests point the addresses
        // that RefreshSettings set at their own server instead.
        public void PointAtServer()
        {
            if (sServerURL != null)
            {
                Globals.sBaseSyncURL = sServerURL + "mobile_exch.php?";
                Globals.sBaseSyncImageURL = sServerURL + "mobile_image.php?";
            }
        }

        public void SaveSettings(frmMain frm)
        {
            UI.Click(frm, "buttonSaveSettings");
            PointAtServer();
        }

        // Site settings of the stand-in server's site, saved on the Settings page
        public frmMain StartWithSite(string sPassword = "meter125")
        {
            frmMain frm = Start();
            UI.Get<TextBox>(frm, "textBoxSiteID").Text = "125";
            UI.Get<TextBox>(frm, "textBoxLogin").Text = "installer";
            UI.Get<TextBox>(frm, "textBoxPassword").Text = sPassword;
            SaveSettings(frm);
            return frm;
        }

        public void Dispose()
        {
            if (server != null)
            {
                server.Stop();
            }
            try
            {
                Directory.Delete(sFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    static class UI
    {
        public static T Get<T>(object form, string sField)
        {
            return (T)form.GetType().GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // Clicks as a user does: a disabled button does nothing.
        public static void Click(object form, string sButton)
        {
            Button button = Get<Button>(form, sButton);
            if (button.Enabled)
            {
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
            }
        }

        public static string Text(string sTable, string sWhereClause, string sColName)
        {
            string sValue = "";
            string sErrMessage = "";
            int iErrCode = 0;
            GlobalVars.dbi.SelectReturnStringCol(sTable, sWhereClause, sColName, ref sValue, ref sErrMessage, ref iErrCode);
            return sValue;
        }

        public static void Sql(string sCommand)
        {
            string sErrMessage = "";
            int iErrCode = 0;
            Assert.True(GlobalVars.dbi.ExecuteNonQuery(sCommand, ref sErrMessage, ref iErrCode), sErrMessage);
        }

        // Chooses a section, then an account in it, on the Accounts page as a user does
        public static void Choose(frmMain frm, string sSection, string sAccountCode)
        {
            frm.Show();
            ComboBox sections = Get<ComboBox>(frm, "comboBoxSections");
            sections.SelectedItem = sections.Items.Cast<SectionCode>().First(sc => sc.Code == sSection);
            if (sAccountCode != null)
            {
                Get<ListView>(frm, "listViewAccounts").Items.Cast<ListViewItem>().First(item => item.Text == sAccountCode).Selected = true;
            }
        }

        // Clicks Add Image; in the dialog picks the camera, then snaps and keeps iKeeps times and closes.
        // Gives the preview's size as it was some frames after the last snap, or the message box
        // that came up instead, which is closed and ends the dialog.
        public static string AddImages(frmMain frm, int iCamera, int iKeeps)
        {
            int iTicks = 0;
            int iShownTicks = 0;
            string sSeen = "";
            // A message box comes up inside a click that the timer made, so another timer closes it
            Timer watcher = new Timer { Interval = 100 };
            watcher.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    sSeen = "message box " + box.Text;
                    iKeeps = 0;
                    box.Close();
                }
            };
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                frmAddImage dlg = Application.OpenForms.OfType<frmAddImage>().FirstOrDefault();
                if (dlg == null || !dlg.Visible)
                {
                    return;
                }
                ComboBox cameras = Get<ComboBox>(dlg, "comboBoxCameras");
                iTicks++;
                if (cameras.SelectedIndex != iCamera)
                {
                    cameras.SelectedIndex = iCamera;
                }
                else if (iKeeps > 0 && Get<Button>(dlg, "buttonKeepImage").Enabled && ++iShownTicks > 3)
                {
                    Image preview = Get<PictureBox>(dlg, "pictureBoxCaptured").Image;
                    try
                    {
                        sSeen = preview.Width + "x" + preview.Height;
                    }
                    catch (ArgumentException ex)
                    {
                        sSeen = "preview: " + ex.Message;
                    }
                    iShownTicks = 0;
                    Click(dlg, "buttonKeepImage");
                    iKeeps--;
                }
                else if (iKeeps > 0 && Get<Button>(dlg, "buttonSnapImage").Enabled)
                {
                    Click(dlg, "buttonSnapImage");
                }
                if (iKeeps <= 0 || iTicks > 150)
                {
                    timer.Stop();
                    dlg.Close();
                }
            };
            watcher.Start();
            timer.Start();
            Click(frm, "buttonAddImage");
            timer.Dispose();
            watcher.Dispose();
            return sSeen;
        }

        public static string Status(frmMain frm)
        {
            ListBox status = Get<ListBox>(frm, "listBoxStatus");
            return String.Join("\n", status.Items.Cast<object>());
        }
    }
}
