/*
 * Runs a field meter-install workflow against a local SQL Server Compact database. At start it
 * creates the folders and the database when needed, loads the saved settings into Globals, and
 * lists sections and their accounts. Picking an account loads its row into aiCurrent and onto the
 * Install page, and Save or Mark complete writes the edited fields back with a status. Download
 * fetches the config, section and account lists, each asking only for rows newer than the local
 * stamps. Upload posts every account marked complete, then every image file, and records each
 * result as the account's status. GlobalVars holds the database object and the current section and
 * account IDs, which the handlers share, while bFilling stops the selection handlers from reacting
 * while lists are refilled.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Panasonic.Toughbook.BCR;                          // barcode reader support
using Toughbook_DotNET;                                 // GPS support

namespace Fenvilia
{
    /// <summary>
    /// The main window: the Accounts, Install and Settings pages above the status list and the
    /// Download and Upload buttons.
    /// </summary>
    public class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Indexed by an account's Status value. StatusText shows the bare number for any value
        /// outside 0–3, so a Status of 7 shows "7".
        /// </summary>
        private static string[] aStatusText = { "Not complete", "Marked complete", "Uploaded OK", "Uploaded with error" };

        /// <summary>
        /// Holds the whole row read by ShowAccount. SaveInstall copies the page's fields into it
        /// and passes it whole to AccountUpdateEditedFields, so fields not on the page go back as
        /// they were read. SaveInstall and buttonAddImage treat an iUniqueID of 0 as no account
        /// loaded.
        /// </summary>
        private AccountItemClass aiCurrent = new AccountItemClass();    // the account on the Install page
        /// <summary>
        /// Runs parallel to comboBoxResolution's items: entry i is the UniqueID of item i. This
        /// lets SelectedIndex map to an ID and IndexOf map an ID back to an index.
        /// </summary>
        private List<int> lResolutionIDs = new List<int>();             // UniqueID of each meter resolution listed
        /// <summary>
        /// True while comboBoxSections or listViewAccounts is cleared and refilled. Otherwise,
        /// setting SelectedItem in LoadSections would fire the section handler, which writes
        /// section state and the current-section setting.
        /// </summary>
        private bool bFilling;                                          // lists are being filled, not chosen from

        private System.ComponentModel.IContainer components;
        private TabControl tabControlMain;
        private TabPage tabPageAccounts;
        private TabPage tabPageInstall;
        private TabPage tabPageSettings;
        private ListBox listBoxStatus;
        private Button buttonDownload;
        private Button buttonUpload;
        private Label labelSection;
        private ComboBox comboBoxSections;
        private ListView listViewAccounts;
        private ColumnHeader columnHeaderCode;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderAddress;
        private ColumnHeader columnHeaderStatus;
        private TextBox textBoxAccountDetails;
        private Label labelNewMeterSN;
        private TextBox textBoxNewMeterSN;
        private Button buttonScanMeterSN;
        private Label labelNewAMRSN;
        private TextBox textBoxNewAMRSN;
        private Button buttonScanAMRSN;
        private Label labelNewRoute;
        private TextBox textBoxNewRoute;
        private Label labelResolution;
        private ComboBox comboBoxResolution;
        private Label labelOldReading;
        private TextBox textBoxOldReading;
        private Label labelNewReading;
        private TextBox textBoxNewReading;
        private Label labelLatitude;
        private TextBox textBoxLatitude;
        private Label labelLongitude;
        private TextBox textBoxLongitude;
        private Button buttonGPS;
        private Button buttonSave;
        private Button buttonMarkComplete;
        private Button buttonAddImage;
        private Label labelSiteID;
        private TextBox textBoxSiteID;
        private Label labelLogin;
        private TextBox textBoxLogin;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private CheckBox checkBoxShowAllSections;
        private CheckBox checkBoxRtoLReading;
        private CheckBox checkBoxGPSEnabled;
        private Label labelGPSCommPort;
        private TextBox textBoxGPSCommPort;
        private Button buttonSaveSettings;

        public frmMain()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            string sErrMessage = "";
            int iErrCode = 0;

            // When the database cannot be opened, the message is shown and the constructor returns
            // before any settings or lists load, so the controls stay empty.
            if (!OpenDatabase(ref sErrMessage, ref iErrCode))
            {
                MessageBox.Show(sErrMessage, "Database");
                return;
            }

            // Order matters here. LoadSettings fills Globals and opens the barcode reader,
            // ShowSettings copies those values into the controls, and LoadSections depends on
            // bShowAllSections and iCurrentSectionID.
            LoadSettings();
            ShowSettings();
            LoadSections();
        }

        /// <summary>
        /// Creates the data folders, and the database with its schema when it is not there yet,
        /// then connects to it.
        /// </summary>
        private bool OpenDatabase(ref string sErrMessage, ref int iErrCode)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists, so this runs on
                // every start.
                Directory.CreateDirectory(Definitions.defDatabaseFolder);
                Directory.CreateDirectory(Globals.sImageFolder);
            }
            catch (Exception e)
            {
                // Any folder failure is reported through its exception message; iErrCode is left
                // unchanged.
                sErrMessage = e.Message;
                return false;
            }

            GlobalVars.dbi = new SqlCeDatabase(Definitions.defDatabaseFolder, Definitions.defDatabaseName);
            // Checked before CreateDB, so the schema script runs only for a database created in
            // this run.
            bool bNewDatabase = !GlobalVars.dbi.DoesDatabaseExist();

            // The && short-circuits, so CreateDB is called only for a new database.
            if (bNewDatabase && !GlobalVars.dbi.CreateDB(ref sErrMessage, ref iErrCode))
            {
                return false;
            }
            if (!GlobalVars.dbi.ConnectDB(ref sErrMessage, ref iErrCode))
            {
                return false;
            }
            if (bNewDatabase)
            {
                // Schema.sql lies beside the program; its statements end with a semicolon.
                string sSchema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql"));
                // The text after the last semicolon, usually just a line break, becomes a final
                // piece. For "A; B;\r\n" the pieces are "A", " B" and "\r\n", and the Trim check
                // skips the last one.
                foreach (string sStatement in sSchema.Split(';'))
                {
                    // Stops at the first failing statement, leaving the statements before it
                    // already run.
                    if (sStatement.Trim().Length > 0 && !GlobalVars.dbi.ExecuteNonQuery(sStatement, ref sErrMessage, ref iErrCode))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #region Settings

        /// <summary>
        /// Returns the Code column of the Setting row whose SettingID is the enum's int value. It
        /// returns sDefault whenever the select reports false, and the error message is dropped.
        /// </summary>
        private string ReadSetting(SqlCeDatabase.eSettingID eID, string sDefault)
        {
            string sValue = "";
            string sErrMessage = "";
            int iErrCode = 0;

            if (GlobalVars.dbi.SelectReturnStringCol("Setting", "SettingID = @id", "Code", ref sValue, ref sErrMessage, ref iErrCode, new SqlCeParameter("@id", (int)eID)))
            {
                return sValue;
            }
            return sDefault;
        }

        /// <summary>
        /// Updates the setting's row when it is there, else inserts it.
        /// </summary>
        private bool WriteSetting(SqlCeDatabase.eSettingID eID, string sValue, ref string sErrMessage, ref int iErrCode)
        {
            // Only used to learn whether the row exists; its value is ignored.
            string sCurrent = "";
            string sCommand = "insert into Setting (SettingID, Code) values (@id, @code)";

            // Any true result from the select switches to the update. Any false result, not only a
            // missing row, leads to the insert.
            if (GlobalVars.dbi.SelectReturnStringCol("Setting", "SettingID = @id", "Code", ref sCurrent, ref sErrMessage, ref iErrCode, new SqlCeParameter("@id", (int)eID)))
            {
                sCommand = "update Setting set Code = @code where SettingID = @id";
            }
            // Both parameters suit either command, because the insert and the update use the same
            // @id and @code names.
            return GlobalVars.dbi.ExecuteNonQuery(sCommand, ref sErrMessage, ref iErrCode, new SqlCeParameter("@id", (int)eID), new SqlCeParameter("@code", sValue));
        }

        /// <summary>
        /// Reads the saved settings into Globals and opens the barcode reader.
        /// </summary>
        private void LoadSettings()
        {
            // Each setting falls back to its default when it cannot be read. Flags are stored as
            // "1" or "0" text, so any other text reads as false.
            Globals.sLogin = ReadSetting(SqlCeDatabase.eSettingID.eSettingLogin, "");
            Globals.sSiteID = ReadSetting(SqlCeDatabase.eSettingID.eSettingIDSiteID, "");
            Globals.sPassword = ReadSetting(SqlCeDatabase.eSettingID.eSettingPassword, "");
            // TryParse leaves the out value at 0 for unparsable text, which is the same as the "0"
            // default.
            Int32.TryParse(ReadSetting(SqlCeDatabase.eSettingID.eSettingCurrentSection, "0"), out GlobalVars.iCurrentSectionID);
            Globals.bGPSEnabled = ReadSetting(SqlCeDatabase.eSettingID.eSettingGPSEnabled, "0") == "1";
            Globals.sGPSCommPort = ReadSetting(SqlCeDatabase.eSettingID.eSettingGPSCommPort, "");
            Globals.bRtoLReading = ReadSetting(SqlCeDatabase.eSettingID.eSettingRtoLReading, "0") == "1";
            Globals.bShowAllSections = ReadSetting(SqlCeDatabase.eSettingID.eSettingShowAllSections, "0") == "1";
            Globals.sSelectedCameraName = ReadSetting(SqlCeDatabase.eSettingID.eSettingSelectedCameraName, "");

            Globals.RefreshSettings();
            Globals.LoadMeterModelTable();

            Globals.bscan = new BarcodeScanner();
            // The two Scan buttons are enabled from this result in ShowSettings, so the reader is
            // only read through them when Open succeeded.
            Globals.bBarcodeScanningEnabled = Globals.bscan.Open();
        }

        /// <summary>
        /// Shows the settings on the Settings page and applies them to the Install page.
        /// </summary>
        private void ShowSettings()
        {
            // Refilled from Globals, so after a settings save the boxes show the trimmed values
            // actually kept.
            textBoxSiteID.Text = Globals.sSiteID;
            textBoxLogin.Text = Globals.sLogin;
            textBoxPassword.Text = Globals.sPassword;
            checkBoxShowAllSections.Checked = Globals.bShowAllSections;
            checkBoxRtoLReading.Checked = Globals.bRtoLReading;
            checkBoxGPSEnabled.Checked = Globals.bGPSEnabled;
            textBoxGPSCommPort.Text = Globals.sGPSCommPort;

            // Meter readers enter the 5 digit readings from the right when asked to
            textBoxOldReading.RightToLeft = Globals.bRtoLReading ? RightToLeft.Yes : RightToLeft.No;
            // The new reading follows the old reading's direction.
            textBoxNewReading.RightToLeft = textBoxOldReading.RightToLeft;
            buttonScanMeterSN.Enabled = Globals.bBarcodeScanningEnabled;
            buttonScanAMRSN.Enabled = Globals.bBarcodeScanningEnabled;
            // Follows only the GPS-enabled flag; the comm port text is not checked here.
            buttonGPS.Enabled = Globals.bGPSEnabled;
        }

        private void buttonSaveSettings_Click(object sender, EventArgs e)
        {
            string sErrMessage = "";
            int iErrCode = 0;

            // The site ID, login and port are trimmed, but the password is kept exactly as typed.
            Globals.sSiteID = textBoxSiteID.Text.Trim();
            Globals.sLogin = textBoxLogin.Text.Trim();
            Globals.sPassword = textBoxPassword.Text;
            Globals.bShowAllSections = checkBoxShowAllSections.Checked;
            Globals.bRtoLReading = checkBoxRtoLReading.Checked;
            Globals.bGPSEnabled = checkBoxGPSEnabled.Checked;
            Globals.sGPSCommPort = textBoxGPSCommPort.Text.Trim();

            // The chain stops at the first failing write, and later settings are not stored,
            // though Globals already hold all the new values for this session. sErrMessage holds
            // the failing write's message. The current section is not written here;
            // comboBoxSections_SelectedIndexChanged writes it.
            bool bResult = WriteSetting(SqlCeDatabase.eSettingID.eSettingIDSiteID, Globals.sSiteID, ref sErrMessage, ref iErrCode)
                && WriteSetting(SqlCeDatabase.eSettingID.eSettingLogin, Globals.sLogin, ref sErrMessage, ref iErrCode)
                && WriteSetting(SqlCeDatabase.eSettingID.eSettingPassword, Globals.sPassword, ref sErrMessage, ref iErrCode)
                && WriteSetting(SqlCeDatabase.eSettingID.eSettingShowAllSections, Globals.bShowAllSections ? "1" : "0", ref sErrMessage, ref iErrCode)
                && WriteSetting(SqlCeDatabase.eSettingID.eSettingRtoLReading, Globals.bRtoLReading ? "1" : "0", ref sErrMessage, ref iErrCode)
                && WriteSetting(SqlCeDatabase.eSettingID.eSettingGPSEnabled, Globals.bGPSEnabled ? "1" : "0", ref sErrMessage, ref iErrCode)
                && WriteSetting(SqlCeDatabase.eSettingID.eSettingGPSCommPort, Globals.sGPSCommPort, ref sErrMessage, ref iErrCode);

            listBoxStatus.Items.Add(bResult ? "Settings saved." : "Settings not saved: " + sErrMessage);

            // Runs whether or not the writes succeeded, so a changed "Show all sections" choice
            // applies to the section list at once.
            Globals.RefreshSettings();
            ShowSettings();
            LoadSections();
        }

        #endregion

        #region Sections and accounts

        private static int ToInt(object oValue)
        {
            // DBNull becomes 0. Other values go through Convert.ToInt32, so smallint columns and
            // numeric text convert too.
            return (oValue == DBNull.Value) ? 0 : Convert.ToInt32(oValue);
        }

        private static string ToText(object oValue)
        {
            if (oValue is DateTime)
            {
                // Uses the same text form that Mark complete writes into stamp_status_change.
                return ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm:ss");
            }
            // DBNull.Value.ToString() gives an empty string, so NULL text columns show as blank.
            return oValue.ToString();
        }

        private static string StatusText(int iStatus)
        {
            return (iStatus >= 0 && iStatus < aStatusText.Length) ? aStatusText[iStatus] : iStatus.ToString();
        }

        private void ShowError(string sErrMessage)
        {
            // An empty message means no error. Callers start sErrMessage at "" and pass it here
            // after their query.
            if (sErrMessage.Length > 0)
            {
                listBoxStatus.Items.Add(sErrMessage);
            }
        }

        /// <summary>
        /// Lists the sections that are not deleted (only those that hold accounts, unless all are
        /// to be shown) and chooses the current one again.
        /// </summary>
        private void LoadSections()
        {
            SqlCeDataReader reader = null;
            string sErrMessage = "";
            int iErrCode = 0;
            // Config rows of every kind share one table; sections are the rows whose ConfigID
            // equals Globals.iConfigIDSection.
            string sWhereClause = "ConfigID = @section and Deleted = 0";

            if (!Globals.bShowAllSections)
            {
                // Keeps only sections with at least one account that is not deleted.
                sWhereClause += " and UniqueID in (select SectionID from Account where Deleted = 0)";
            }

            bFilling = true;
            comboBoxSections.Items.Clear();
            // The ordering is appended to the where text, so the list runs by description.
            if (GlobalVars.dbi.SelectReturnReader("Config", sWhereClause + " order by Descr", "UniqueID, Descr, Long1", ref reader, ref sErrMessage, ref iErrCode, new SqlCeParameter("@section", Globals.iConfigIDSection)))
            {
                while (reader.Read())
                {
                    SectionCode sc = new SectionCode(ToInt(reader["UniqueID"]), ToText(reader["Descr"]), (short)ToInt(reader["Long1"]), 0);
                    comboBoxSections.Items.Add(sc);
                    // Reselects the saved section. When that section is not listed, for example
                    // because it has no accounts while all sections are hidden, nothing is
                    // selected and LoadAccounts lists nothing.
                    if (sc.UniqueID == GlobalVars.iCurrentSectionID)
                    {
                        comboBoxSections.SelectedItem = sc;
                    }
                }
                reader.Close();
            }
            ShowError(sErrMessage);
            // Cleared before LoadAccounts, which sets and clears the flag itself.
            bFilling = false;
            LoadAccounts();
        }

        private void comboBoxSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sErrMessage = "";
            int iErrCode = 0;
            SectionCode sc = comboBoxSections.SelectedItem as SectionCode;

            // Ignores changes made while lists are filled and any selection cleared to nothing.
            if (bFilling || sc == null)
            {
                return;
            }
            // Choosing the section already current skips the state and setting writes but still
            // reloads the accounts.
            if (sc.UniqueID != GlobalVars.iCurrentSectionID)
            {
                // The old section's state goes to 0 and the new one's to 1; the results of these
                // calls are not checked.
                GlobalVars.dbi.SetSectionState(GlobalVars.iCurrentSectionID, 0);
                GlobalVars.dbi.SetSectionState(sc.UniqueID, 1);
                GlobalVars.iCurrentSectionID = sc.UniqueID;
                if (!WriteSetting(SqlCeDatabase.eSettingID.eSettingCurrentSection, sc.UniqueID.ToString(), ref sErrMessage, ref iErrCode))
                {
                    ShowError(sErrMessage);
                }
            }
            LoadAccounts();
        }

        /// <summary>
        /// Lists the accounts of the chosen section that are not deleted, with their status.
        /// </summary>
        private void LoadAccounts()
        {
            SqlCeDataReader reader = null;
            string sErrMessage = "";
            int iErrCode = 0;

            bFilling = true;
            listViewAccounts.Items.Clear();
            // A section must be selected, but the rows are filtered by
            // GlobalVars.iCurrentSectionID, which the section handler keeps equal to the
            // selection.
            if (comboBoxSections.SelectedItem != null &&
                GlobalVars.dbi.SelectReturnReader("Account", "SectionID = @section and Deleted = 0 order by AccountCode", "UniqueID, AccountCode, Name, Address1, Status", ref reader, ref sErrMessage, ref iErrCode, new SqlCeParameter("@section", GlobalVars.iCurrentSectionID)))
            {
                while (reader.Read())
                {
                    // The sub-items follow the column headers' order: code, name, first address
                    // line and status text.
                    ListViewItem item = new ListViewItem(new string[] { ToText(reader["AccountCode"]), ToText(reader["Name"]), ToText(reader["Address1"]), StatusText(ToInt(reader["Status"])) });
                    // Stores the UniqueID as a boxed int, which
                    // listViewAccounts_SelectedIndexChanged unboxes with an (int) cast, so the Tag
                    // must stay an int.
                    item.Tag = ToInt(reader["UniqueID"]);
                    listViewAccounts.Items.Add(item);
                }
                reader.Close();
            }
            ShowError(sErrMessage);
            bFilling = false;
        }

        private void listViewAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bFilling || listViewAccounts.SelectedItems.Count == 0)
            {
                return;
            }
            // Sets the shared current account ID before ShowAccount reads it.
            GlobalVars.iCurrentAccountID = (int)listViewAccounts.SelectedItems[0].Tag;
            ShowAccount();
            tabControlMain.SelectedTab = tabPageInstall;
        }

        #endregion

        #region Install

        /// <summary>
        /// The meter model table's description of the meter type's code, else the code as it is.
        /// </summary>
        private string MeterModel(int iMeterTypeID)
        {
            string sCode = "";
            string sDescr = "";
            string sErrMessage = "";
            int iErrCode = 0;

            // The meter type ID is the UniqueID of a Config row. That row's Code is the key looked
            // up in Globals.dMeterModel, and the code itself is returned when it has no entry.
            GlobalVars.dbi.SelectReturnStringCol("Config", "UniqueID = @id", "Code", ref sCode, ref sErrMessage, ref iErrCode, new SqlCeParameter("@id", iMeterTypeID));
            if (Globals.dMeterModel.TryGetValue(sCode, out sDescr))
            {
                return sDescr;
            }
            return sCode;
        }

        /// <summary>
        /// Loads the current account's whole row and shows it on the Install page.
        /// </summary>
        private void ShowAccount()
        {
            SqlCeDataReader reader = null;
            string sErrMessage = "";
            int iErrCode = 0;

            aiCurrent.Init();
            // On failure the error is shown and the Install page keeps whatever it showed before.
            if (!GlobalVars.dbi.SelectReturnReader("Account", "UniqueID = @id", "*", ref reader, ref sErrMessage, ref iErrCode, new SqlCeParameter("@id", GlobalVars.iCurrentAccountID)))
            {
                ShowError(sErrMessage);
                return;
            }
            // UniqueID picks the single row, which is read once.
            reader.Read();
            aiCurrent.iUniqueID = ToInt(reader["UniqueID"]);
            aiCurrent.sAccountCode = ToText(reader["AccountCode"]);
            aiCurrent.iServiceNo = ToInt(reader["ServiceNo"]);
            aiCurrent.sName = ToText(reader["Name"]);
            aiCurrent.sAddress1 = ToText(reader["Address1"]);
            aiCurrent.sAddress2 = ToText(reader["Address2"]);
            aiCurrent.sMeterSN = ToText(reader["MeterSN"]);
            aiCurrent.sNewMeterSN = ToText(reader["NewMeterSN"]);
            aiCurrent.sAMRSN = ToText(reader["AMRSN"]);
            aiCurrent.sNewAMRSN = ToText(reader["NewAMRSN"]);
            aiCurrent.sRouteID = ToText(reader["RouteID"]);
            aiCurrent.sNewRouteID = ToText(reader["NewRouteID"]);
            aiCurrent.iSectionID = ToInt(reader["SectionID"]);
            aiCurrent.iMeterTypeID = ToInt(reader["MeterTypeID"]);
            aiCurrent.iReadTypeID = ToInt(reader["ReadTypeID"]);
            aiCurrent.iMeterResolutionID = ToInt(reader["MeterResolutionID"]);
            aiCurrent.iNewMeterResolutionID = ToInt(reader["NewMeterResolutionID"]);
            aiCurrent.iOldReading = ToInt(reader["OldReading"]);
            aiCurrent.iNewReading = ToInt(reader["NewReading"]);
            aiCurrent.iStatus = ToInt(reader["Status"]);
            aiCurrent.iInstallerID = ToInt(reader["InstallerID"]);
            aiCurrent.iDeviceTypeID = ToInt(reader["DeviceTypeID"]);
            aiCurrent.sLatitude = ToText(reader["Latitude"]);
            aiCurrent.sLongitude = ToText(reader["Longitude"]);
            aiCurrent.sExtraServices = ToText(reader["ExtraServices"]);
            // Both stamps are held as text; a DateTime column comes back as "yyyy-MM-dd HH:mm:ss"
            // through ToText.
            aiCurrent.sStampUpdated = ToText(reader["stamp_updated"]);
            aiCurrent.sStampStatusChange = ToText(reader["stamp_status_change"]);
            aiCurrent.iDeleted = (short)ToInt(reader["Deleted"]);
            aiCurrent.iVersion = ToInt(reader["Version"]);
            reader.Close();

            // Replaces the whole text. The second address line is indented so it sits under the
            // first line's value.
            textBoxAccountDetails.Lines = new string[] {
                "Account: " + aiCurrent.sAccountCode,
                "Name: " + aiCurrent.sName,
                "Address: " + aiCurrent.sAddress1,
                "         " + aiCurrent.sAddress2,
                "Meter serial: " + aiCurrent.sMeterSN,
                "AMR serial: " + aiCurrent.sAMRSN,
                "Route: " + aiCurrent.sRouteID,
                "Meter model: " + MeterModel(aiCurrent.iMeterTypeID),
                "Status: " + StatusText(aiCurrent.iStatus) };
            textBoxNewMeterSN.Text = aiCurrent.sNewMeterSN;
            textBoxNewAMRSN.Text = aiCurrent.sNewAMRSN;
            textBoxNewRoute.Text = aiCurrent.sNewRouteID;
            // A NULL reading shows as 0, because ToInt maps DBNull to 0.
            textBoxOldReading.Text = aiCurrent.iOldReading.ToString();
            textBoxNewReading.Text = aiCurrent.iNewReading.ToString();
            textBoxLatitude.Text = aiCurrent.sLatitude;
            textBoxLongitude.Text = aiCurrent.sLongitude;

            // Rebuilt for every account shown, from the resolution rows in Config that are not
            // deleted, sorted by description.
            comboBoxResolution.Items.Clear();
            lResolutionIDs.Clear();
            if (GlobalVars.dbi.SelectReturnReader("Config", "ConfigID = @resolution and Deleted = 0 order by Descr", "UniqueID, Descr", ref reader, ref sErrMessage, ref iErrCode, new SqlCeParameter("@resolution", Globals.iConfigIDMeterResolution)))
            {
                while (reader.Read())
                {
                    lResolutionIDs.Add(ToInt(reader["UniqueID"]));
                    comboBoxResolution.Items.Add(ToText(reader["Descr"]));
                }
                reader.Close();
            }
            // IndexOf gives -1 when the account's new resolution ID is not listed, such as 0,
            // which leaves nothing selected. SaveInstall then keeps the ID it already had.
            comboBoxResolution.SelectedIndex = lResolutionIDs.IndexOf(aiCurrent.iNewMeterResolutionID);
        }

        private bool ReadReading(TextBox textBoxReading, string sName, ref int iReading)
        {
            // NumberStyles.None allows digits only, with no sign, group separator or inner spaces,
            // after the Trim has removed outer spaces. "00123" gives 123, while "", "-5" and
            // "1,234" fail. With MaxLength 5 on both boxes, a typed reading is 0–99999.
            if (Int32.TryParse(textBoxReading.Text.Trim(), System.Globalization.NumberStyles.None, null, out iReading))
            {
                return true;
            }
            // Old is checked before new and the caller short-circuits, so only the first bad
            // reading is reported.
            listBoxStatus.Items.Add(sName + " must be a whole number of up to 5 digits.");
            return false;
        }

        /// <summary>
        /// Writes the edited fields of the account on the Install page with the status given.
        /// </summary>
        private bool SaveInstall(int iStatus, string sStampStatusChange)
        {
            string sErrMessage = "";
            int iErrCode = 0;
            int iOldReading = 0;
            int iNewReading = 0;

            // Nothing is saved without a loaded account or with a bad reading. The no-account case
            // adds no message.
            if (aiCurrent.iUniqueID == 0 ||
                !ReadReading(textBoxOldReading, "Old reading", ref iOldReading) ||
                !ReadReading(textBoxNewReading, "New reading", ref iNewReading))
            {
                return false;
            }

            aiCurrent.sNewMeterSN = textBoxNewMeterSN.Text.Trim();
            aiCurrent.sNewAMRSN = textBoxNewAMRSN.Text.Trim();
            aiCurrent.sNewRouteID = textBoxNewRoute.Text.Trim();
            // With no resolution chosen, the value already held is kept.
            if (comboBoxResolution.SelectedIndex > -1)
            {
                aiCurrent.iNewMeterResolutionID = lResolutionIDs[comboBoxResolution.SelectedIndex];
            }
            aiCurrent.iOldReading = iOldReading;
            aiCurrent.iNewReading = iNewReading;
            aiCurrent.sLatitude = textBoxLatitude.Text.Trim();
            aiCurrent.sLongitude = textBoxLongitude.Text.Trim();
            // The status and stamp come from the caller. Save passes the current ones, so the
            // status stays as it is, and Mark complete passes the complete status and the present
            // time.
            aiCurrent.iStatus = iStatus;
            aiCurrent.sStampStatusChange = sStampStatusChange;

            // On failure aiCurrent already holds the edited values, so a later Save sends them
            // again.
            if (!GlobalVars.dbi.AccountUpdateEditedFields(aiCurrent, ref sErrMessage, ref iErrCode))
            {
                listBoxStatus.Items.Add("Account " + aiCurrent.sAccountCode + " not saved: " + sErrMessage);
                return false;
            }
            listBoxStatus.Items.Add("Account " + aiCurrent.sAccountCode + " saved.");
            // Reloads the list so its Status column shows the saved status.
            LoadAccounts();
            return true;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Keeps the status, so editing an account that was already uploaded leaves it uploaded
            // and it is not sent again.
            SaveInstall(aiCurrent.iStatus, aiCurrent.sStampStatusChange);
        }

        private void buttonMarkComplete_Click(object sender, EventArgs e)
        {
            // Also applies to an account already uploaded, which UploadInstalls then sends again,
            // because it picks every account with this status.
            SaveInstall((int)SqlCeDatabase.eStatusID.eStatusMarkComplete, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private void buttonScanMeterSN_Click(object sender, EventArgs e)
        {
            // Replaces whatever was typed with the scanner's result.
            textBoxNewMeterSN.Text = Globals.bscan.Read();
        }

        private void buttonScanAMRSN_Click(object sender, EventArgs e)
        {
            textBoxNewAMRSN.Text = Globals.bscan.Read();
        }

        private void buttonGPS_Click(object sender, EventArgs e)
        {
            string sLatitude = "";
            string sLongitude = "";

            // A new GPS object is made on each click, using the port from the settings. On failure
            // the coordinate boxes keep their text.
            if (new GPS(Globals.sGPSCommPort).ReadPosition(ref sLatitude, ref sLongitude))
            {
                textBoxLatitude.Text = sLatitude;
                textBoxLongitude.Text = sLongitude;
            }
            else
            {
                listBoxStatus.Items.Add("No GPS position could be read from " + Globals.sGPSCommPort + ".");
            }
        }

        private void buttonAddImage_Click(object sender, EventArgs e)
        {
            // Does nothing until an account has been loaded on the Install page.
            if (aiCurrent.iUniqueID == 0)
            {
                return;
            }
            // Sets the shared current account ID and passes the same ID to the dialog directly.
            GlobalVars.iCurrentAccountID = aiCurrent.iUniqueID;
            using (frmAddImage frm = new frmAddImage())
            {
                frm.i_Account_UniqueID = aiCurrent.iUniqueID;
                // With no camera it has said so itself
                if (!frm.b_No_Cameras_Available)
                {
                    frm.ShowDialog(this);
                }
            }
        }

        #endregion

        #region Download and upload

        /// <summary>
        /// Downloads one list, asking only for what is newer than the newest stamp of its rows.
        /// </summary>
        private bool DownloadList(SyncClass.eSyncActions action, string sTable, string sWhereClause, string sListName, params SqlCeParameter[] aParams)
        {
            // A new SyncClass for each list means no request or parse state carries over between
            // lists.
            SyncClass sync = new SyncClass();
            string sTimeStamp = "";
            string sErrCode = "";
            string sErrMessage = "";
            int iErrCode = 0;
            int iCountUpdated = 0;
            int iCountAdded = 0;

            // The stamp is the newest stamp_updated among the rows matching the where clause. The
            // chain stops at the first failing step, and sErrCode is only filled by ParseXML.
            bool bResult = GlobalVars.dbi.SelectMaxStampUpdate(sTable, sWhereClause, ref sTimeStamp, ref sErrMessage, ref iErrCode, aParams)
                && sync.AssembleRequest(action, sTimeStamp, "", "", "")
                && sync.MakeRequest(ref sErrMessage, ref iErrCode)
                && sync.ParseXML(ref sErrCode, ref sErrMessage, ref iErrCode);

            if (bResult)
            {
                // The account list is parsed into Account rows; both other actions go through the
                // Config parser.
                if (action == SyncClass.eSyncActions.eSAAccountList)
                {
                    bResult = sync.ParseXMLAccount(ref sErrMessage, ref iErrCode, ref iCountUpdated, ref iCountAdded);
                }
                else
                {
                    bResult = sync.ParseXMLConfig(ref sErrMessage, ref iErrCode, ref iCountUpdated, ref iCountAdded);
                }
            }

            // Success reads like "Section list: 3 added, 2 updated." Failure shows the error code
            // and message, trimmed so an empty code leaves no leading space.
            listBoxStatus.Items.Add(sListName + ": " + (bResult ? iCountAdded + " added, " + iCountUpdated + " updated." : (sErrCode + " " + sErrMessage).Trim()));
            return bResult;
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            // The calls below block the UI thread, so a wait cursor shows until they finish.
            Cursor = Cursors.WaitCursor;
            // Config and section rows share the Config table. Splitting the stamp query by
            // ConfigID keeps one kind's newer rows from hiding the other's changes.
            DownloadList(SyncClass.eSyncActions.eSAConfigList, "Config", "ConfigID <> @section", "Config list", new SqlCeParameter("@section", Globals.iConfigIDSection));
            DownloadList(SyncClass.eSyncActions.eSASectionList, "Config", "ConfigID = @section", "Section list", new SqlCeParameter("@section", Globals.iConfigIDSection));
            // "1 = 1" takes the stamp over all account rows. Each list is downloaded even if an
            // earlier one failed, because results are not checked here.
            DownloadList(SyncClass.eSyncActions.eSAAccountList, "Account", "1 = 1", "Account list");
            // Refills the sections and, through them, the accounts, so downloaded rows show at
            // once.
            LoadSections();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Sends each account marked complete; its status becomes uploaded OK or uploaded with error.
        /// </summary>
        private void UploadInstalls()
        {
            SqlCeDataReader reader = null;
            string sErrCode = "";
            string sErrMessage = "";
            int iErrCode = 0;
            List<UpdateInstall> lInstalls = new List<UpdateInstall>();

            // Only accounts marked complete are collected, and all of them are read before any
            // post. The reader is therefore closed before AccountUpdateStatus writes to the same
            // table.
            if (GlobalVars.dbi.SelectReturnReader("Account", "Status = @status",
                    "UniqueID, MeterSN, NewMeterSN, AMRSN, NewAMRSN, RouteID, NewRouteID, NewMeterResolutionID, OldReading, NewReading, Status, DeviceTypeID, Latitude, Longitude, ExtraServices, InstallerID, stamp_status_change",
                    ref reader, ref sErrMessage, ref iErrCode, new SqlCeParameter("@status", (int)SqlCeDatabase.eStatusID.eStatusMarkComplete)))
            {
                while (reader.Read())
                {
                    UpdateInstall ui = new UpdateInstall();
                    ui.iUniqueID = ToInt(reader["UniqueID"]);
                    ui.sOldMeterSN = ToText(reader["MeterSN"]);
                    ui.sNewMeterSN = ToText(reader["NewMeterSN"]);
                    ui.sOldAMRSN = ToText(reader["AMRSN"]);
                    ui.sNewAMRSN = ToText(reader["NewAMRSN"]);
                    ui.sOldRouteID = ToText(reader["RouteID"]);
                    ui.sNewRouteID = ToText(reader["NewRouteID"]);
                    ui.iNewMeterResolutionID = ToInt(reader["NewMeterResolutionID"]);
                    ui.iOldReading = ToInt(reader["OldReading"]);
                    ui.iNewReading = ToInt(reader["NewReading"]);
                    ui.iStatus = ToInt(reader["Status"]);
                    ui.iDeviceType = ToInt(reader["DeviceTypeID"]);
                    ui.sLatitude = ToText(reader["Latitude"]);
                    ui.sLongitude = ToText(reader["Longitude"]);
                    ui.sExtraServices = ToText(reader["ExtraServices"]);
                    ui.iInstallerID = ToInt(reader["InstallerID"]);
                    ui.sStampStatusChange = ToText(reader["stamp_status_change"]);
                    lInstalls.Add(ui);
                }
                reader.Close();
            }
            ShowError(sErrMessage);

            foreach (UpdateInstall ui in lInstalls)
            {
                // A new SyncClass for each install. sErrCode is reset so a previous install's
                // error code is not shown for this one.
                SyncClass sync = new SyncClass();
                sErrCode = "";
                bool bResult = sync.AssemblePost(SyncClass.eSyncActions.eSAUpdateInstall, ui)
                    && sync.MakeRequest(ref sErrMessage, ref iErrCode)
                    && sync.ParseXML(ref sErrCode, ref sErrMessage, ref iErrCode);

                listBoxStatus.Items.Add("Install " + ui.iUniqueID + ": " + (bResult ? "uploaded." : (sErrCode + " " + sErrMessage).Trim()));
                // Every collected install leaves the marked-complete status, whether the post
                // succeeded or failed. A failed one is not retried by the next upload until it is
                // marked complete again.
                if (!GlobalVars.dbi.AccountUpdateStatus(ui.iUniqueID, (int)(bResult ? SqlCeDatabase.eStatusID.eStatusUploadedOK : SqlCeDatabase.eStatusID.eStatusUploadedErr), ref sErrMessage, ref iErrCode))
                {
                    ShowError(sErrMessage);
                }
            }
        }

        /// <summary>
        /// Sends each image file with its account, and removes it once the server has it.
        /// </summary>
        private void UploadImages()
        {
            // No image folder: no images to send
            if (!Directory.Exists(Globals.sImageFolder))
            {
                return;
            }
            // Every file in the image folder is tried, whatever its extension.
            foreach (string sImagePath in Directory.GetFiles(Globals.sImageFolder))
            {
                SyncClass sync = new SyncClass();
                string sImageFN = Path.GetFileName(sImagePath);
                string sAccountCode = "";
                string sErrMessage = "";
                int iErrCode = 0;
                int iAccountID = 0;

                // The file name starts with the account's UniqueID in 8 digits
                if (sImageFN.Length < 8 || !Int32.TryParse(sImageFN.Substring(0, 8), out iAccountID))
                {
                    // Files whose name does not start with 8 digits are skipped without a message
                    // and left in place. "00001234_a.jpg" gives account 1234.
                    continue;
                }
                // The result is not checked; on failure sAccountCode stays "".
                GlobalVars.dbi.SelectReturnStringCol("Account", "UniqueID = @id", "AccountCode", ref sAccountCode, ref sErrMessage, ref iErrCode, new SqlCeParameter("@id", iAccountID));

                // A file is removed only after its post succeeded, so a failed post leaves it to
                // be sent by the next upload. On failure the message comes from whichever step
                // failed.
                if (sync.MakePost(iAccountID, sImagePath, sImageFN, sAccountCode, ref sErrMessage, ref iErrCode) && sync.RemoveImageFile(sImagePath, ref sErrMessage))
                {
                    sErrMessage = "uploaded.";
                }
                listBoxStatus.Items.Add("Image " + sImageFN + ": " + sErrMessage);
            }
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Installs go first, then images, then the list is reloaded so the new statuses show.
            UploadInstalls();
            UploadImages();
            LoadAccounts();
            Cursor = Cursors.Default;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer created components needing disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three pages, the status list and the two buttons, and wires every click and
        /// selection handler. The section combo shows each SectionCode's Code and takes its
        /// UniqueID as the value, and the reading boxes' MaxLength of 5 matches the message in
        /// ReadReading.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageAccounts = new System.Windows.Forms.TabPage();
            this.tabPageInstall = new System.Windows.Forms.TabPage();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.listBoxStatus = new System.Windows.Forms.ListBox();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.labelSection = new System.Windows.Forms.Label();
            this.comboBoxSections = new System.Windows.Forms.ComboBox();
            this.listViewAccounts = new System.Windows.Forms.ListView();
            this.columnHeaderCode = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.textBoxAccountDetails = new System.Windows.Forms.TextBox();
            this.labelNewMeterSN = new System.Windows.Forms.Label();
            this.textBoxNewMeterSN = new System.Windows.Forms.TextBox();
            this.buttonScanMeterSN = new System.Windows.Forms.Button();
            this.labelNewAMRSN = new System.Windows.Forms.Label();
            this.textBoxNewAMRSN = new System.Windows.Forms.TextBox();
            this.buttonScanAMRSN = new System.Windows.Forms.Button();
            this.labelNewRoute = new System.Windows.Forms.Label();
            this.textBoxNewRoute = new System.Windows.Forms.TextBox();
            this.labelResolution = new System.Windows.Forms.Label();
            this.comboBoxResolution = new System.Windows.Forms.ComboBox();
            this.labelOldReading = new System.Windows.Forms.Label();
            this.textBoxOldReading = new System.Windows.Forms.TextBox();
            this.labelNewReading = new System.Windows.Forms.Label();
            this.textBoxNewReading = new System.Windows.Forms.TextBox();
            this.labelLatitude = new System.Windows.Forms.Label();
            this.textBoxLatitude = new System.Windows.Forms.TextBox();
            this.labelLongitude = new System.Windows.Forms.Label();
            this.textBoxLongitude = new System.Windows.Forms.TextBox();
            this.buttonGPS = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonMarkComplete = new System.Windows.Forms.Button();
            this.buttonAddImage = new System.Windows.Forms.Button();
            this.labelSiteID = new System.Windows.Forms.Label();
            this.textBoxSiteID = new System.Windows.Forms.TextBox();
            this.labelLogin = new System.Windows.Forms.Label();
            this.textBoxLogin = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.checkBoxShowAllSections = new System.Windows.Forms.CheckBox();
            this.checkBoxRtoLReading = new System.Windows.Forms.CheckBox();
            this.checkBoxGPSEnabled = new System.Windows.Forms.CheckBox();
            this.labelGPSCommPort = new System.Windows.Forms.Label();
            this.textBoxGPSCommPort = new System.Windows.Forms.TextBox();
            this.buttonSaveSettings = new System.Windows.Forms.Button();
            this.tabControlMain.SuspendLayout();
            this.tabPageAccounts.SuspendLayout();
            this.tabPageInstall.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageAccounts);
            this.tabControlMain.Controls.Add(this.tabPageInstall);
            this.tabControlMain.Controls.Add(this.tabPageSettings);
            this.tabControlMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(800, 440);
            this.tabControlMain.TabIndex = 0;
            // 
            // tabPageAccounts
            // 
            this.tabPageAccounts.Controls.Add(this.labelSection);
            this.tabPageAccounts.Controls.Add(this.comboBoxSections);
            this.tabPageAccounts.Controls.Add(this.listViewAccounts);
            this.tabPageAccounts.Name = "tabPageAccounts";
            this.tabPageAccounts.Text = "Accounts";
            // 
            // labelSection
            // 
            this.labelSection.AutoSize = true;
            this.labelSection.Location = new System.Drawing.Point(8, 11);
            this.labelSection.Name = "labelSection";
            this.labelSection.Text = "Section:";
            // 
            // comboBoxSections
            // 
            this.comboBoxSections.DisplayMember = "Code";
            this.comboBoxSections.ValueMember = "UniqueID";
            this.comboBoxSections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSections.Location = new System.Drawing.Point(90, 8);
            this.comboBoxSections.Name = "comboBoxSections";
            this.comboBoxSections.Size = new System.Drawing.Size(400, 28);
            this.comboBoxSections.TabIndex = 1;
            this.comboBoxSections.SelectedIndexChanged += new System.EventHandler(this.comboBoxSections_SelectedIndexChanged);
            // 
            // listViewAccounts
            // 
            this.listViewAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderCode,
            this.columnHeaderName,
            this.columnHeaderAddress,
            this.columnHeaderStatus});
            this.listViewAccounts.FullRowSelect = true;
            this.listViewAccounts.HideSelection = false;
            this.listViewAccounts.Location = new System.Drawing.Point(8, 44);
            this.listViewAccounts.MultiSelect = false;
            this.listViewAccounts.Name = "listViewAccounts";
            this.listViewAccounts.Size = new System.Drawing.Size(775, 355);
            this.listViewAccounts.TabIndex = 2;
            this.listViewAccounts.View = System.Windows.Forms.View.Details;
            this.listViewAccounts.SelectedIndexChanged += new System.EventHandler(this.listViewAccounts_SelectedIndexChanged);
            this.columnHeaderCode.Text = "Account";
            this.columnHeaderCode.Width = 120;
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 220;
            this.columnHeaderAddress.Text = "Address";
            this.columnHeaderAddress.Width = 260;
            this.columnHeaderStatus.Text = "Status";
            this.columnHeaderStatus.Width = 160;
            // 
            // tabPageInstall
            // 
            this.tabPageInstall.Controls.Add(this.textBoxAccountDetails);
            this.tabPageInstall.Controls.Add(this.labelNewMeterSN);
            this.tabPageInstall.Controls.Add(this.textBoxNewMeterSN);
            this.tabPageInstall.Controls.Add(this.buttonScanMeterSN);
            this.tabPageInstall.Controls.Add(this.labelNewAMRSN);
            this.tabPageInstall.Controls.Add(this.textBoxNewAMRSN);
            this.tabPageInstall.Controls.Add(this.buttonScanAMRSN);
            this.tabPageInstall.Controls.Add(this.labelNewRoute);
            this.tabPageInstall.Controls.Add(this.textBoxNewRoute);
            this.tabPageInstall.Controls.Add(this.labelResolution);
            this.tabPageInstall.Controls.Add(this.comboBoxResolution);
            this.tabPageInstall.Controls.Add(this.labelOldReading);
            this.tabPageInstall.Controls.Add(this.textBoxOldReading);
            this.tabPageInstall.Controls.Add(this.labelNewReading);
            this.tabPageInstall.Controls.Add(this.textBoxNewReading);
            this.tabPageInstall.Controls.Add(this.labelLatitude);
            this.tabPageInstall.Controls.Add(this.textBoxLatitude);
            this.tabPageInstall.Controls.Add(this.labelLongitude);
            this.tabPageInstall.Controls.Add(this.textBoxLongitude);
            this.tabPageInstall.Controls.Add(this.buttonGPS);
            this.tabPageInstall.Controls.Add(this.buttonSave);
            this.tabPageInstall.Controls.Add(this.buttonMarkComplete);
            this.tabPageInstall.Controls.Add(this.buttonAddImage);
            this.tabPageInstall.Name = "tabPageInstall";
            this.tabPageInstall.Text = "Install";
            // 
            // textBoxAccountDetails
            // 
            this.textBoxAccountDetails.Location = new System.Drawing.Point(8, 8);
            this.textBoxAccountDetails.Multiline = true;
            this.textBoxAccountDetails.Name = "textBoxAccountDetails";
            this.textBoxAccountDetails.ReadOnly = true;
            this.textBoxAccountDetails.Size = new System.Drawing.Size(370, 390);
            this.textBoxAccountDetails.TabStop = false;
            // 
            // labelNewMeterSN
            // 
            this.labelNewMeterSN.AutoSize = true;
            this.labelNewMeterSN.Location = new System.Drawing.Point(390, 11);
            this.labelNewMeterSN.Name = "labelNewMeterSN";
            this.labelNewMeterSN.Text = "New meter serial:";
            // 
            // textBoxNewMeterSN
            // 
            this.textBoxNewMeterSN.Location = new System.Drawing.Point(540, 8);
            this.textBoxNewMeterSN.Name = "textBoxNewMeterSN";
            this.textBoxNewMeterSN.Size = new System.Drawing.Size(160, 26);
            this.textBoxNewMeterSN.TabIndex = 1;
            // 
            // buttonScanMeterSN
            // 
            this.buttonScanMeterSN.Location = new System.Drawing.Point(705, 6);
            this.buttonScanMeterSN.Name = "buttonScanMeterSN";
            this.buttonScanMeterSN.Size = new System.Drawing.Size(75, 30);
            this.buttonScanMeterSN.TabIndex = 2;
            this.buttonScanMeterSN.Text = "Scan";
            this.buttonScanMeterSN.Click += new System.EventHandler(this.buttonScanMeterSN_Click);
            // 
            // labelNewAMRSN
            // 
            this.labelNewAMRSN.AutoSize = true;
            this.labelNewAMRSN.Location = new System.Drawing.Point(390, 45);
            this.labelNewAMRSN.Name = "labelNewAMRSN";
            this.labelNewAMRSN.Text = "New AMR serial:";
            // 
            // textBoxNewAMRSN
            // 
            this.textBoxNewAMRSN.Location = new System.Drawing.Point(540, 42);
            this.textBoxNewAMRSN.Name = "textBoxNewAMRSN";
            this.textBoxNewAMRSN.Size = new System.Drawing.Size(160, 26);
            this.textBoxNewAMRSN.TabIndex = 3;
            // 
            // buttonScanAMRSN
            // 
            this.buttonScanAMRSN.Location = new System.Drawing.Point(705, 40);
            this.buttonScanAMRSN.Name = "buttonScanAMRSN";
            this.buttonScanAMRSN.Size = new System.Drawing.Size(75, 30);
            this.buttonScanAMRSN.TabIndex = 4;
            this.buttonScanAMRSN.Text = "Scan";
            this.buttonScanAMRSN.Click += new System.EventHandler(this.buttonScanAMRSN_Click);
            // 
            // labelNewRoute
            // 
            this.labelNewRoute.AutoSize = true;
            this.labelNewRoute.Location = new System.Drawing.Point(390, 79);
            this.labelNewRoute.Name = "labelNewRoute";
            this.labelNewRoute.Text = "New route:";
            // 
            // textBoxNewRoute
            // 
            this.textBoxNewRoute.Location = new System.Drawing.Point(540, 76);
            this.textBoxNewRoute.Name = "textBoxNewRoute";
            this.textBoxNewRoute.Size = new System.Drawing.Size(160, 26);
            this.textBoxNewRoute.TabIndex = 5;
            // 
            // labelResolution
            // 
            this.labelResolution.AutoSize = true;
            this.labelResolution.Location = new System.Drawing.Point(390, 113);
            this.labelResolution.Name = "labelResolution";
            this.labelResolution.Text = "Resolution:";
            // 
            // comboBoxResolution
            // 
            this.comboBoxResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResolution.Location = new System.Drawing.Point(540, 110);
            this.comboBoxResolution.Name = "comboBoxResolution";
            this.comboBoxResolution.Size = new System.Drawing.Size(240, 28);
            this.comboBoxResolution.TabIndex = 6;
            // 
            // labelOldReading
            // 
            this.labelOldReading.AutoSize = true;
            this.labelOldReading.Location = new System.Drawing.Point(390, 147);
            this.labelOldReading.Name = "labelOldReading";
            this.labelOldReading.Text = "Old reading:";
            // 
            // textBoxOldReading
            // 
            this.textBoxOldReading.Location = new System.Drawing.Point(540, 144);
            this.textBoxOldReading.MaxLength = 5;
            this.textBoxOldReading.Name = "textBoxOldReading";
            this.textBoxOldReading.Size = new System.Drawing.Size(100, 26);
            this.textBoxOldReading.TabIndex = 7;
            // 
            // labelNewReading
            // 
            this.labelNewReading.AutoSize = true;
            this.labelNewReading.Location = new System.Drawing.Point(390, 181);
            this.labelNewReading.Name = "labelNewReading";
            this.labelNewReading.Text = "New reading:";
            // 
            // textBoxNewReading
            // 
            this.textBoxNewReading.Location = new System.Drawing.Point(540, 178);
            this.textBoxNewReading.MaxLength = 5;
            this.textBoxNewReading.Name = "textBoxNewReading";
            this.textBoxNewReading.Size = new System.Drawing.Size(100, 26);
            this.textBoxNewReading.TabIndex = 8;
            // 
            // labelLatitude
            // 
            this.labelLatitude.AutoSize = true;
            this.labelLatitude.Location = new System.Drawing.Point(390, 215);
            this.labelLatitude.Name = "labelLatitude";
            this.labelLatitude.Text = "Latitude:";
            // 
            // textBoxLatitude
            // 
            this.textBoxLatitude.Location = new System.Drawing.Point(540, 212);
            this.textBoxLatitude.Name = "textBoxLatitude";
            this.textBoxLatitude.Size = new System.Drawing.Size(160, 26);
            this.textBoxLatitude.TabIndex = 9;
            // 
            // labelLongitude
            // 
            this.labelLongitude.AutoSize = true;
            this.labelLongitude.Location = new System.Drawing.Point(390, 249);
            this.labelLongitude.Name = "labelLongitude";
            this.labelLongitude.Text = "Longitude:";
            // 
            // textBoxLongitude
            // 
            this.textBoxLongitude.Location = new System.Drawing.Point(540, 246);
            this.textBoxLongitude.Name = "textBoxLongitude";
            this.textBoxLongitude.Size = new System.Drawing.Size(160, 26);
            this.textBoxLongitude.TabIndex = 10;
            // 
            // buttonGPS
            // 
            this.buttonGPS.Location = new System.Drawing.Point(705, 227);
            this.buttonGPS.Name = "buttonGPS";
            this.buttonGPS.Size = new System.Drawing.Size(75, 30);
            this.buttonGPS.TabIndex = 11;
            this.buttonGPS.Text = "GPS";
            this.buttonGPS.Click += new System.EventHandler(this.buttonGPS_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(390, 320);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(125, 70);
            this.buttonSave.TabIndex = 12;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonMarkComplete
            // 
            this.buttonMarkComplete.Location = new System.Drawing.Point(522, 320);
            this.buttonMarkComplete.Name = "buttonMarkComplete";
            this.buttonMarkComplete.Size = new System.Drawing.Size(125, 70);
            this.buttonMarkComplete.TabIndex = 13;
            this.buttonMarkComplete.Text = "Mark complete";
            this.buttonMarkComplete.Click += new System.EventHandler(this.buttonMarkComplete_Click);
            // 
            // buttonAddImage
            // 
            this.buttonAddImage.Location = new System.Drawing.Point(655, 320);
            this.buttonAddImage.Name = "buttonAddImage";
            this.buttonAddImage.Size = new System.Drawing.Size(125, 70);
            this.buttonAddImage.TabIndex = 14;
            this.buttonAddImage.Text = "Add Image";
            this.buttonAddImage.Click += new System.EventHandler(this.buttonAddImage_Click);
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.labelSiteID);
            this.tabPageSettings.Controls.Add(this.textBoxSiteID);
            this.tabPageSettings.Controls.Add(this.labelLogin);
            this.tabPageSettings.Controls.Add(this.textBoxLogin);
            this.tabPageSettings.Controls.Add(this.labelPassword);
            this.tabPageSettings.Controls.Add(this.textBoxPassword);
            this.tabPageSettings.Controls.Add(this.checkBoxShowAllSections);
            this.tabPageSettings.Controls.Add(this.checkBoxRtoLReading);
            this.tabPageSettings.Controls.Add(this.checkBoxGPSEnabled);
            this.tabPageSettings.Controls.Add(this.labelGPSCommPort);
            this.tabPageSettings.Controls.Add(this.textBoxGPSCommPort);
            this.tabPageSettings.Controls.Add(this.buttonSaveSettings);
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.Text = "Settings";
            // 
            // labelSiteID
            // 
            this.labelSiteID.AutoSize = true;
            this.labelSiteID.Location = new System.Drawing.Point(8, 11);
            this.labelSiteID.Name = "labelSiteID";
            this.labelSiteID.Text = "Site ID:";
            // 
            // textBoxSiteID
            // 
            this.textBoxSiteID.Location = new System.Drawing.Point(160, 8);
            this.textBoxSiteID.Name = "textBoxSiteID";
            this.textBoxSiteID.Size = new System.Drawing.Size(200, 26);
            this.textBoxSiteID.TabIndex = 1;
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(8, 45);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Text = "Login:";
            // 
            // textBoxLogin
            // 
            this.textBoxLogin.Location = new System.Drawing.Point(160, 42);
            this.textBoxLogin.Name = "textBoxLogin";
            this.textBoxLogin.Size = new System.Drawing.Size(200, 26);
            this.textBoxLogin.TabIndex = 2;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(8, 79);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(160, 76);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(200, 26);
            this.textBoxPassword.TabIndex = 3;
            // 
            // checkBoxShowAllSections
            // 
            this.checkBoxShowAllSections.AutoSize = true;
            this.checkBoxShowAllSections.Location = new System.Drawing.Point(12, 116);
            this.checkBoxShowAllSections.Name = "checkBoxShowAllSections";
            this.checkBoxShowAllSections.TabIndex = 4;
            this.checkBoxShowAllSections.Text = "Show all sections";
            // 
            // checkBoxRtoLReading
            // 
            this.checkBoxRtoLReading.AutoSize = true;
            this.checkBoxRtoLReading.Location = new System.Drawing.Point(12, 150);
            this.checkBoxRtoLReading.Name = "checkBoxRtoLReading";
            this.checkBoxRtoLReading.TabIndex = 5;
            this.checkBoxRtoLReading.Text = "Right-to-left reading entry";
            // 
            // checkBoxGPSEnabled
            // 
            this.checkBoxGPSEnabled.AutoSize = true;
            this.checkBoxGPSEnabled.Location = new System.Drawing.Point(12, 184);
            this.checkBoxGPSEnabled.Name = "checkBoxGPSEnabled";
            this.checkBoxGPSEnabled.TabIndex = 6;
            this.checkBoxGPSEnabled.Text = "GPS enabled";
            // 
            // labelGPSCommPort
            // 
            this.labelGPSCommPort.AutoSize = true;
            this.labelGPSCommPort.Location = new System.Drawing.Point(8, 221);
            this.labelGPSCommPort.Name = "labelGPSCommPort";
            this.labelGPSCommPort.Text = "GPS comm port:";
            // 
            // textBoxGPSCommPort
            // 
            this.textBoxGPSCommPort.Location = new System.Drawing.Point(160, 218);
            this.textBoxGPSCommPort.Name = "textBoxGPSCommPort";
            this.textBoxGPSCommPort.Size = new System.Drawing.Size(200, 26);
            this.textBoxGPSCommPort.TabIndex = 7;
            // 
            // buttonSaveSettings
            // 
            this.buttonSaveSettings.Location = new System.Drawing.Point(160, 270);
            this.buttonSaveSettings.Name = "buttonSaveSettings";
            this.buttonSaveSettings.Size = new System.Drawing.Size(125, 70);
            this.buttonSaveSettings.TabIndex = 8;
            this.buttonSaveSettings.Text = "Save";
            this.buttonSaveSettings.Click += new System.EventHandler(this.buttonSaveSettings_Click);
            // 
            // listBoxStatus
            // 
            this.listBoxStatus.HorizontalScrollbar = true;
            this.listBoxStatus.Location = new System.Drawing.Point(4, 446);
            this.listBoxStatus.Name = "listBoxStatus";
            this.listBoxStatus.Size = new System.Drawing.Size(580, 150);
            this.listBoxStatus.TabIndex = 1;
            // 
            // buttonDownload
            // 
            this.buttonDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDownload.Location = new System.Drawing.Point(592, 446);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(100, 96);
            this.buttonDownload.TabIndex = 2;
            this.buttonDownload.Text = "Download";
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // buttonUpload
            // 
            this.buttonUpload.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonUpload.Location = new System.Drawing.Point(696, 446);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(100, 96);
            this.buttonUpload.TabIndex = 3;
            this.buttonUpload.Text = "Upload";
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.listBoxStatus);
            this.Controls.Add(this.buttonDownload);
            this.Controls.Add(this.buttonUpload);
            this.Name = "frmMain";
            this.Text = "Meter Installs";
            this.tabControlMain.ResumeLayout(false);
            this.tabPageAccounts.ResumeLayout(false);
            this.tabPageAccounts.PerformLayout();
            this.tabPageInstall.ResumeLayout(false);
            this.tabPageInstall.PerformLayout();
            this.tabPageSettings.ResumeLayout(false);
            this.tabPageSettings.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
