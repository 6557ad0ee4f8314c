/*
 * Provides the settings, lookup data, entry point and HTTP sync client for an app that downloads
 * configuration and account data and uploads images. A download runs in a fixed order on one
 * SyncClass instance. AssembleRequest builds a GET URL into a field, and MakeRequest fetches it
 * into a local XML file. ParseXML then loads that file and keeps its root element, and
 * ParseXMLConfig or ParseXMLAccount walks that root and writes each row through the shared
 * database connection in GlobalVars. Image uploads take a separate path through MakePost, which
 * reads the file, base64-encodes it and posts it as a form. Endpoints and credentials are read
 * from static fields in Globals each time a request is built, so RefreshSettings must run after
 * the site ID is set and before the first request.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Data;

using System.Net;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Timers;
using System.Drawing.Imaging;
using System.Diagnostics;

using Panasonic.Toughbook.BCR;                          // barcode reader support
using Toughbook_DotNET;                                 // GPS support
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using AForge.Video;
using AForge.Video.DirectShow;

namespace Fenvilia
{
    #region Globals
    /// <summary>
    /// Process-wide settings kept as plain static fields with no locking. SyncClass reads them at
    /// the moment each URL or form is built, so a change takes effect on the next request.
    /// </summary>
    class Globals
    {
        /// <summary>
        /// Starting endpoint values. RefreshSettings overwrites both, so these are used only if a
        /// request is built before that call.
        /// </summary>
        public static string sBaseSyncURL = "http://192.168.1.44/~devuser/soapweb/mobile_exch.php?";         //Debug address
        public static string sBaseSyncImageURL = "http://192.168.1.44/~devuser/soapweb/mobile_image.php?";   //Debug address
        public static string sImageFolder = @"C:\ProgramData\Meson Data\images";
        /// <summary>
        /// Site, login and password are added to every download URL and every image form. They
        /// start empty, and RefreshSettings picks endpoints by the site ID, so sSiteID must be
        /// filled before calling it.
        /// </summary>
        public static string sSiteID = "";                          // Mobile SiteID
        public static string sLogin = "";                           // Mobile Login
        public static string sPassword = "";                        // Mobile Password

        /// <summary>
        /// Null until LoadMeterModelTable runs. It maps a model code to the description shown for
        /// it.
        /// </summary>
        public static Dictionary<string, string> dMeterModel;       // Filled by LoadMeterModelTable()

        //CLIENT TAILORING
        public static bool bRtoLReading = false;                    //Meter readers require a right to left entry of the 5 digit reading
        public static bool bShowAllSections = false;                //Show sections with no accounts
        public static int iConfigIDSection;
        public static int iConfigIDMeterResolution;                 //could be moved to  database, 
        public static bool bBarcodeScanningEnabled = false;

        public static BarcodeScanner bscan;                         // Singleton barcode scanner class
        public static bool bGPSEnabled = false;                     // Re gps support
        public static string sGPSCommPort;

        public static string sSelectedCameraName;                   //camera support

        /// <summary>
        /// Chooses the endpoint pair by site ID, then lets the SyncBaseURL app setting replace
        /// both. For example, a site ID of "124" takes the first branch, and any other value, empty
        /// included, takes the second. The two config IDs get the same values in both branches.
        /// </summary>
        public static void RefreshSettings()
        {
            if( sSiteID == "124")             // SI 124 - Development
            {
                sBaseSyncURL = "http://192.168.1.110/~devuser/soapweb/mobile_exch.php?";
                sBaseSyncImageURL = "http://192.168.1.110/~devuser/soapweb/mobile_image.php?";
                iConfigIDSection = 1081;
                iConfigIDMeterResolution = 8001;          //could be moved to  database, 
            }
            else                            // All else - Live
            {
                sBaseSyncURL = "http://www.syncserver.example/meson/mobile_exch.php?";
                sBaseSyncImageURL = "http://www.syncserver.example/meson/mobile_image.php?";
                iConfigIDSection = 1081;
                iConfigIDMeterResolution = 8001;          //could be moved to  database, 
            }

            // A base address in App.config, when set, points both at that sync server
            string sSyncBaseURL = System.Configuration.ConfigurationManager.AppSettings["SyncBaseURL"];
            // The setting is joined directly to the script names, so it must already end with the
            // path separator. An absent or empty setting keeps the values chosen above.
            if (!String.IsNullOrEmpty(sSyncBaseURL))
            {
                sBaseSyncURL = sSyncBaseURL + "mobile_exch.php?";
                sBaseSyncImageURL = sSyncBaseURL + "mobile_image.php?";
            }
        }

        // Fills the meter model lookup table
        public static void LoadMeterModelTable()
        {
            // Each call builds a new dictionary and replaces the old one. Dictionary.Add throws
            // ArgumentException on a repeated key, so every code added below must be unique.
            dMeterModel = new Dictionary<string, string>();
            dMeterModel.Add("MLPGRTR", "RTR LP 5/8 or 3/4 in Disc");
            dMeterModel.Add("M25GRTR", "RTR M25 5/8 or 3/4 in Disc");
            dMeterModel.Add("M35GRTR", "RTR M35 3/4 in Disc");
            dMeterModel.Add("M40GRTR", "RTR M40 1 in Disc");
            dMeterModel.Add("M55GRTR", "RTR M55 1 in Disc");
            dMeterModel.Add("M70GRTR", "RTR M70 1 in Disc");
            dMeterModel.Add("M120GRTR","RTR M120 1 1/2 in Disc");
            dMeterModel.Add("M170GRTR", "RTR M170 2 in Disc");
            dMeterModel.Add("T160GRTR", "RTR T160 1 1/2 in Turbo");
            dMeterModel.Add("T200GRTR", "RTR T200 2 in Turbo");
            dMeterModel.Add("T450GRTR", "RTR T450 3 in Turbo");
            dMeterModel.Add("T1000GRTR", "RTR T1000 4 in Turbo");
            dMeterModel.Add("T2000GRTR", "RTR T2000 6 in Disc");
            dMeterModel.Add("T3500GRTR", "RTR T3500 8 in Disc");
            dMeterModel.Add("T5500GRTR", "RTR T5500 10 in Disc");
            dMeterModel.Add("T6200GRTR", "RTR T6200 12 in Disc");
            dMeterModel.Add("T6600GRTR", "RTR T6600 16 in Disc");
            dMeterModel.Add("T10000GRTR", "RTR T10000 20 in Disc");

            // Same sizes as the group above, keyed by codes with a different suffix.
            dMeterModel.Add("MLPGADE", "ADE LP 5/8 or 3/4 in Disc");
            dMeterModel.Add("M25GADE", "ADE M25 5/8 or 3/4 in Disc");
            dMeterModel.Add("M35GADE", "ADE M35 3/4 in Disc");
            dMeterModel.Add("M40GADE", "ADE M40 1 in Disc");
            dMeterModel.Add("M55GADE", "ADE M55 1 in Disc");
            dMeterModel.Add("M70GADE", "ADE M70 1 in Disc");
            dMeterModel.Add("M120GADE", "ADE M120 1 1/2 in Disc");
            dMeterModel.Add("M170GADE", "ADE M170 2 in Disc");
            dMeterModel.Add("T160GADE", "ADE T160 1 1/2 in Turbo");
            dMeterModel.Add("T200GADE", "ADE T200 2 in Turbo");
            dMeterModel.Add("T450GADE", "ADE T450 3 in Turbo");
            dMeterModel.Add("T1000GADE", "ADE T1000 4 in Turbo");
            dMeterModel.Add("T2000GADE", "ADE T2000 6 in Turbo");
            dMeterModel.Add("T3500GADE", "ADE T3500 8 in Turbo");
            dMeterModel.Add("T5500GADE", "ADE T5500 10 in Turbo");
            dMeterModel.Add("T6200GADE", "ADE T6200 12 in Turbo");
            dMeterModel.Add("T6600GADE", "ADE T6600 16 in Turbo");
            dMeterModel.Add("T10000GADE", "ADE T10000 20 in Turbo");
        }
    }
    #endregion

    #region GlobalVars
    /// <summary>
    /// State shared between the forms and the sync code, with no synchronisation.
    /// </summary>
    class GlobalVars
    {
        /// <summary>
        /// ParseXMLConfig and ParseXMLAccount write every row through this connection, so it must
        /// be open before either runs.
        /// </summary>
        public static SqlCeDatabase dbi;                    // A single connection to the embedded database
        public static int iCurrentSectionID;
        public static int iCurrentAccountID;
    }
    #endregion

    #region Program
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes. Windows Forms needs the single-threaded apartment
            // requested by the attribute above.
            Application.Run(new frmMain());
        }
    }
    #endregion

    #region Section Codes
    /// <summary>
    /// One section row. The public fields hold the data, and the two properties give read-only
    /// access to the ID and description.
    /// </summary>
    public class SectionCode
    {
        public int iUniqueID;            // SectionCodeID
        public string sCode;             // The Description
        public short iSelected;           // seems to follow the most recently displayed.
        public short iDirty;              // dirty when scrolled through but not clicked

        public SectionCode(int iID, string sDescr, short iSel, short iDirt)
        {
            this.iUniqueID = iID;
            this.sCode = sDescr;
            this.iSelected = iSel;
            this.iDirty = iDirt;
        }

        public int UniqueID
        {
            get { return iUniqueID; }
        }
        public string Code
        {
            get { return sCode; }
        }
    } // end class SectionCode
    #endregion

    #region Form code-behinds

    #region SyncClass
    /// <summary>
    /// Keeps the request URL, the last response and the parsed XML root in fields between calls.
    /// One instance therefore carries a download through build, send and parse in that order. The
    /// fields are shared by all methods without locking.
    /// </summary>
    class SyncClass
    {
        /// <summary>
        /// Each value selects the action code AssembleRequest writes into the URL: 1 gives cl, 2
        /// sl, 3 al and 4 ui.
        /// </summary>
        public enum eSyncActions
        {
            eSAConfigList = 1,
            eSASectionList = 2,
            eSAAccountList = 3,
            eSAUpdateInstall = 4
        }

        /// <summary>
        /// Kept as fields so MakePost can close the response after its try block has finished.
        /// </summary>
        HttpWebResponse response;
        HttpWebRequest request;
        string responseString;

        /// <summary>
        /// Written by AssembleRequest or AssemblePost and read only by MakeRequest, so one of those
        /// must run first.
        /// </summary>
        string sWebRequest;
        string sWebImagePost;           //image post request

        public StringBuilder TextBuilder;

        // XML elements
        private XmlElement nodRoot;
        /// <summary>
        /// nodRoot is set only by a successful ParseXML. ParseXMLConfig and ParseXMLAccount call
        /// GetElementsByTagName on it, so calling them first throws NullReferenceException.
        /// </summary>
        private XmlNodeList nodErrors;

        //Does everything
        public bool AssemblePost(SyncClass.eSyncActions action, UpdateInstall ui)
        {
            // Builds an update-install URL into sWebRequest but sends nothing; MakeRequest must
            // follow. No path changes this flag, so the method returns true on every call.
            bool blnSuccess = true;

            sWebRequest = Globals.sBaseSyncURL;
            sWebRequest += "action=";

            // Only the update-install action gets a code here ("hi"). Any other action leaves the
            // action value empty.
            if (action == SyncClass.eSyncActions.eSAUpdateInstall)
            {
                sWebRequest += "hi";
            }
            sWebRequest += "&";

            sWebRequest += "siteid=" + Globals.sSiteID + "&";
            sWebRequest += "login=" + Globals.sLogin + "&";
            sWebRequest += "password=" + Globals.sPassword + "&";

            // Optional fields are left out when unset: IDs and status when not above zero, strings
            // when empty, and resolution and device when -1, so 0 is still sent for those two.
            // Every string field must be non-null because its Length is read directly. Values are
            // appended without URL escaping, so they must not contain & or = characters.
            if (ui.iInstallerID > 0)
            {
                sWebRequest += "Installer=";
                sWebRequest += ui.iInstallerID.ToString();
                sWebRequest += "&";
            }

            if (ui.iUniqueID > 0)
            {
                sWebRequest += "ID=";
                sWebRequest += ui.iUniqueID.ToString();
                sWebRequest += "&";
            }

            if (ui.sNewMeterSN.Length > 0)
            {
                sWebRequest += "nSN=";
                sWebRequest += ui.sNewMeterSN;
                sWebRequest += "&";
            }

            if (ui.sOldMeterSN.Length > 0)
            {
                sWebRequest += "oSN=";
                sWebRequest += ui.sOldMeterSN;
                sWebRequest += "&";
            }

            if (ui.sNewAMRSN.Length > 0)
            {
                sWebRequest += "nAMR=";
                sWebRequest += ui.sNewAMRSN;
                sWebRequest += "&";
            }

            if (ui.sOldAMRSN.Length > 0)
            {
                sWebRequest += "oAMR=";
                sWebRequest += ui.sOldAMRSN;
                sWebRequest += "&";
            }

            if (ui.sNewRouteID.Length > 0)
            {
                sWebRequest += "nRouteID=";
                sWebRequest += ui.sNewRouteID;
                sWebRequest += "&";
            }

            if (ui.sOldRouteID.Length > 0)
            {
                sWebRequest += "oRouteID=";
                sWebRequest += ui.sOldRouteID;
                sWebRequest += "&";
            }

            if (ui.iNewMeterResolutionID > -1)
            {
                sWebRequest += "ResolID=";
                sWebRequest += ui.iNewMeterResolutionID.ToString();
                sWebRequest += "&";
            }

            // An int always converts to non-empty text, so both readings are sent on every call,
            // zero included.
            if (ui.iOldReading.ToString().Length > 0)
            {
                sWebRequest += "oReading=";
                sWebRequest += ui.iOldReading.ToString();
                sWebRequest += "&";
            }

            if (ui.iNewReading.ToString().Length > 0)
            {
                sWebRequest += "nReading=";
                sWebRequest += ui.iNewReading.ToString();
                sWebRequest += "&";
            }

            if (ui.iStatus > 0)
            {
                sWebRequest += "Status=";
                sWebRequest += ui.iStatus.ToString();
                sWebRequest += "&";
            }

            if (ui.iDeviceType > -1)
            {
                sWebRequest += "Device=";
                sWebRequest += ui.iDeviceType.ToString();
                sWebRequest += "&";
            }

            if (ui.sLatitude.Length > 0)
            {
                sWebRequest += "Lat=";
                sWebRequest += ui.sLatitude;
                sWebRequest += "&";
            }

            if (ui.sLongitude.Length > 0)
            {
                sWebRequest += "Long=";
                sWebRequest += ui.sLongitude;
                sWebRequest += "&";
            }

            // Extra is written on every call, even when the value is empty, unlike the conditional
            // fields around it.
            sWebRequest += "Extra=";
            sWebRequest += ui.sExtraServices;
            sWebRequest += "&";

            if (ui.sStampStatusChange.Length > 0)
            {
                sWebRequest += "Stamp=";
                sWebRequest += ui.sStampStatusChange;
                sWebRequest += "&";
            }

            return blnSuccess;
        }

        // Builds the GET request URL
        public bool AssembleRequest(eSyncActions action, string sTimeStamp, string sArg1, string sArg2, string sArg3)
        {
            // Builds a GET URL for a download action into sWebRequest. For example, eSAAccountList
            // with an empty timestamp and arg1 "7" gives action=al, then siteid, login and
            // password, then ts=00/00/0000%2000:00:00&arg1=7&. A trailing & is left in place. The
            // timestamp and all three args must be non-null.
            sWebRequest = Globals.sBaseSyncURL;
            sWebRequest += "action=";
            switch (action)
            {
                case eSyncActions.eSAConfigList:    sWebRequest += "cl";   break;
                case eSyncActions.eSASectionList:   sWebRequest += "sl";   break;
                case eSyncActions.eSAAccountList:   sWebRequest += "al";   break;
                case eSyncActions.eSAUpdateInstall: sWebRequest += "ui";    break;
            }
            sWebRequest += "&";

            sWebRequest += "siteid=" + Globals.sSiteID + "&";
            sWebRequest += "login=" + Globals.sLogin + "&";
            sWebRequest += "password=" + Globals.sPassword + "&";

            // An empty timestamp sends an all-zero placeholder instead. The %20 is the encoded
            // space between the date and time parts.
            if (sTimeStamp.Length > 0)
            {
                sWebRequest += "ts=";
                sWebRequest += sTimeStamp;
                sWebRequest += "&";
            }
            else
            {
                sWebRequest += "ts=00/00/0000%2000:00:00&";
            }

            // Other parameters
            if (sArg1.Length > 0)
            {
                sWebRequest += "arg1=";
                sWebRequest += sArg1;
                sWebRequest += "&";
            }

            if (sArg2.Length > 0)
            {
                sWebRequest += "arg2=";
                sWebRequest += sArg2;
                sWebRequest += "&";
            }

            if (sArg3.Length > 0)
            {
                sWebRequest += "arg3=";
                sWebRequest += sArg3;
                sWebRequest += "&";
            }

            return true;
        }

        //Does the bulk of the work
        public bool MakeRequest(ref string sErrMessage, ref int iErrCode)
        {
            // Sends sWebRequest as a GET and saves the whole body to the download file that
            // ParseXML and GetResponse read. Any earlier download is replaced. A true result means
            // only that transport worked, because server-side errors arrive as errcode elements
            // inside the XML. iErrCode is reset to zero and not set again.
            bool blnSuccess = true;

            sErrMessage = "";
            iErrCode = 0;

            TextBuilder = new StringBuilder();

            try
            {
                request = (HttpWebRequest)WebRequest.Create(sWebRequest);
                request.Method = "GET";
                // 30000 ms, or 30 seconds, for each read or write on the stream. The connect and
                // response wait stays at the default Timeout.
                request.ReadWriteTimeout = 30000;           // non standard!
                request.AllowWriteStreamBuffering = true;
                request.UserAgent = "";
                // Without keep-alive, each download opens a new connection and closes it after the
                // response.
                request.KeepAlive = false;
                request.ContentType = "application/x-www-form-urlencoded";

                response = (HttpWebResponse)request.GetResponse();

                Stream s1 = response.GetResponseStream();
                using (StreamReader reader = new StreamReader(s1))
                {
                    s1.Flush();

                    // File.CreateText creates the file, truncating any old copy, before the body
                    // is read, so a failed read leaves an empty file behind.
                    using (TextWriter textWriter = File.CreateText(@Definitions.defDatabaseFolder + Definitions.defXMLDownloadFileName))
                    {
                        textWriter.Write(reader.ReadToEnd());
                        textWriter.Close();
                    }
                }

                response.Close();
            }
            catch (WebException e)      // Failures
            {
                sErrMessage = "";

                switch (e.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                        sErrMessage = "Name Resolution Failure";
                        break;
                    case WebExceptionStatus.ConnectFailure:
                        sErrMessage = "Connection Failure";
                        break;
                    case WebExceptionStatus.ReceiveFailure:
                        sErrMessage = "Receive Failure";
                        break;
                    default:
                        sErrMessage = string.Format("Error No:{0}", e.Status);
                        break;
                }

                blnSuccess = false;
            }

            return blnSuccess;
        }

        /// <summary>
        /// Reads a whole file into memory with one Read call sized to the file length.
        /// Convert.ToInt32 throws OverflowException for a file longer than int range. Open and read
        /// errors reach the caller, and the finally block closes the stream in both cases.
        /// </summary>
        public static Byte[] GetBytesFromFile(string fullFilePath)
        {
            FileStream fs = null;
            try
            {
                fs = System.IO.File.OpenRead(fullFilePath);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                return bytes;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        // Remove the image file
        public bool RemoveImageFile(string sImagePath, ref string sErrMessage)
        {
            // Any exception becomes its full text in sErrMessage and a false result. File.Delete
            // does not throw when the file is already absent, so that case returns true.
            bool blnSuccess = true;

            try
            {
                System.IO.File.Delete(sImagePath);
            }

            catch (System.Exception ex)
            {
                sErrMessage = ex.ToString();
                blnSuccess = false;
            }

            return blnSuccess;
        }

        // Translates a received e<n> errCode to one of the following english language descriptions, for display in the statusMessage list 
        public bool LookupMobileSyncErr(string sErrCode, ref string sDescr)
        {
            // Returns false for any code not listed and leaves sDescr unchanged. Callers then fall
            // back to the raw code, as MakePost does.
            bool blnSuccess = true;

            switch (sErrCode)
            {
                case "e1": sDescr = "Failed to create database object."; break;
                case "e2": sDescr = "Failed to Connect to database."; break;
                case "e3": sDescr = "SiteID, login, password are required."; break;
                case "e4": sDescr = "MySQL select failure in auth_validate"; break;
                case "e5": sDescr = "Access Denied - invalid login credentials."; break;
                case "e6": sDescr = "Empty Resultset."; break;
                case "e7": sDescr = "Timestamp (ts) argument is required."; break;
                case "e8": sDescr = "Invalid Action value."; break;
                case "e9": sDescr = "No Row to Update Status, UniqueID invalid."; break;

                case "ea": sDescr = "Image is empty."; break;
                case "eb": sDescr = "Duplicate entry."; break;
                case "ec": sDescr = "Invalid SiteID."; break;
                case "ed": sDescr = "Descr is empty."; break;
                case "ee": sDescr = "Duplicate Image Filename."; break;
                default: blnSuccess = false; break;
            }

            return blnSuccess;
        }

        // Make post request to send an image to web server
        public bool MakePost(int iAccountID, string sImagePath, string sImageFN, string sDescr, ref string sErrMessage, ref int iErrCode)
        {
            // Posts one image as a url-encoded form to the image endpoint and reads a plain-text
            // reply. A reply beginning with ! marks an error, and any other reply counts as
            // success.
            bool success = true;
            string sErrCode = "";
            string sDescription = "";

            sErrMessage = "";
            iErrCode = 0;

            // D8 zero-pads the account ID to eight digits, so 42 becomes 00000042.
            string strUID = iAccountID.ToString("D8");
            sWebImagePost = Globals.sBaseSyncImageURL;

            responseString="";

            try
            {
                request = (HttpWebRequest)WebRequest.Create(sWebImagePost);

                string sPostData = "action=imgupload";
                sPostData += "&siteid=" + Globals.sSiteID;
                sPostData += "&login=" + Globals.sLogin;
                sPostData += "&password=" + Globals.sPassword;
                sPostData += "&accountid=" + strUID;

                // Encode the image binary as base 64 for insertion into query string

                byte[] bytes = GetBytesFromFile(sImagePath);
                string base64String = Convert.ToBase64String(bytes);
                string urlEncoded = base64String.Replace("+", "%2B"); // replace '+' because it is URL escape character that represents +, not a space!

                sPostData += "&image=" + urlEncoded;
                // The file name is sent unescaped, while the description goes through
                // Uri.EscapeDataString, which turns a space into %20.
                sPostData += "&imageFN=" + sImageFN;
                sPostData += "&descr=" + Uri.EscapeDataString(sDescr);

                // ContentLength is taken from this array, so the header always matches the number
                // of bytes written below.
                byte[] postBytes = System.Text.Encoding.ASCII.GetBytes(sPostData);

                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = postBytes.Length;
                request.Method = "POST";
                // 10000 ms, or 10 seconds, for each read or write on the stream, a third of the
                // download timeout.
                request.ReadWriteTimeout = 10000;           // non standard!
                request.UserAgent = "";
                request.KeepAlive = true;

                // Write the post data
                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(postBytes, 0, postBytes.Length);
                }

                // Read the response from the server
                response = (HttpWebResponse)request.GetResponse();

                StreamReader sr = new StreamReader(response.GetResponseStream());
                responseString = sr.ReadToEnd();

                // For a reply of "!e5" the code is "e5" and the message is "e5Access Denied -
                // invalid login credentials.", with code and text joined and no separator. An
                // unlisted code such as "!zz" gives "Error: zz". A two-character reply such as
                // "!e" fails with an empty message.
                if ((responseString.Length > 1) && (responseString.Substring(0, 1) == "!"))  // Erorr response from remote code
                {
                    success = false;
                    if (responseString.Length >= 3)
                    {
                        sErrCode = responseString.Substring(1, 2);

                        iErrCode = 0; //obsolete

                        if (this.LookupMobileSyncErr(sErrCode, ref sDescription))
                        {
                            sErrMessage = sErrCode + sDescription;
                        }
                        else
                        {
                            sErrMessage = "Error: " + sErrCode;
                        }
                    }
                }
            }
            catch (WebException e)          //Transport failures
            {
                sErrMessage = "";

                switch (e.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                        sErrMessage = "Name Resolution Failure";
                        break;
                    case WebExceptionStatus.ConnectFailure:
                        sErrMessage = "Connection Failure";
                        break;
                    case WebExceptionStatus.ReceiveFailure:
                        sErrMessage = "Receive Failure";
                        break;
                    default:
                        sErrMessage = string.Format("Error No:{0}", e.Status);
                        break;
                }
                success = false;

            }

            if (response != null)
                response.Close();

            return success;
        }

        //Read and parse the downloaded XML file
        public bool ParseXML(ref string sErrCode, ref string sErrMessage, ref int iErrCode)
        {
            // Loads the download file, keeps its root for the two table parsers, and checks for
            // errcode elements. When there are several, the last one's code and descr attribute
            // are the ones returned. Code e6, an empty result set, is not treated as a failure, so
            // an empty download still returns true.
            bool blnSuccess = true;

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the load from fetching external DTDs or entities referenced by
            // the downloaded file.
            doc.XmlResolver = null;
            try
            {
                doc.Load(@Definitions.defDatabaseFolder + Definitions.defXMLDownloadFileName);
            }
            catch (XmlException e) // No transport means no xml to read
            {
                sErrMessage = e.Message;
                MessageBox.Show(sErrMessage);
                blnSuccess = false;
            }

            if (blnSuccess == false)
                return blnSuccess;

            nodRoot = doc.DocumentElement;
            nodErrors = nodRoot.GetElementsByTagName("errcode");

            if (nodErrors.Count > 0)
            {
                foreach (XmlNode nodError in nodErrors)
                {
                    sErrCode = nodError.InnerText;
                    sErrMessage = nodError.Attributes["descr"].InnerText;
                }

                if (sErrCode != "e6")           // general errors
                    blnSuccess = false;
            }

            return blnSuccess;
        }

        public bool GetResponse(ref string sResponse, ref string sErrMessage)
        {
            // Returns the raw downloaded text without parsing it. A missing file is caught here
            // too, because FileNotFoundException derives from IOException.
            bool blnSuccess = true;

            sErrMessage = "";
            try
            {
                using (StreamReader sr = File.OpenText(@Definitions.defDatabaseFolder + Definitions.defXMLDownloadFileName))
                {
                    sResponse = sr.ReadToEnd();
                }
            }
            catch (IOException e)
            {
                sErrMessage = e.ToString();
                blnSuccess = false;
            }

            return blnSuccess;
        }

        //Parse and populate the config table
        public bool ParseXMLConfig(ref string sErrMessage, ref int iErrCode, ref int iCountUpdated, ref int iCountAdded)
        {
            // Requires a successful ParseXML first. It walks every config element, fills one
            // reused ConfigItemClass, and hands it to the database for add-or-update, which also
            // advances the counters. The loop stops at the first failed write, and rows already
            // written stay written.
            XmlNodeList nodConfigs = nodRoot.GetElementsByTagName("config");
            ConfigItemClass CI = new ConfigItemClass();

            bool success = true;
            // Both counters restart at zero on each call, so they describe this download only.
            iCountUpdated = iCountAdded = 0;        // return values


            foreach (XmlNode nodConfig in nodConfigs)
            {

                // The element's own text is the unique ID. Each field has its own try because a
                // missing attribute makes Attributes[name] return null, and reading InnerText from
                // it throws NullReferenceException, which maps to the default. Text that is not
                // numeric, empty text included, throws FormatException, which is not caught and
                // ends the whole parse.
                try
                {
                    CI.iUniqueID = Convert.ToInt32(nodConfig.InnerText);
                }
                catch (NullReferenceException)
                {
                    CI.iUniqueID = 0;
                }


                try                                                                 // this is required but is as number in some schemas
                {
                    CI.iConfigID = Convert.ToInt32(nodConfig.Attributes["configid"].InnerText);
                }
                catch (NullReferenceException)
                {
                    CI.iConfigID = 0;
                }

                try
                {
                    CI.iLong1 = Convert.ToInt32(nodConfig.Attributes["long1"].InnerText);
                }
                catch (NullReferenceException)
                {
                    CI.iLong1 = 0;
                }

                try                                                                     // this is required but is as number in some schemas
                {
                    CI.iLong2 = Convert.ToInt32(nodConfig.Attributes["long2"].InnerText); 
                }
                catch (NullReferenceException)
                {
                    CI.iLong2 = 0;
                }

                try
                {
                    CI.iLong3 = Convert.ToInt32(nodConfig.Attributes["long3"].InnerText);
                }
                catch (NullReferenceException)
                {
                    CI.iLong3 = 0;
                }

                try
                {
                    // Read as a short, so a value outside -32768 to 32767 throws
                    // OverflowException, which is not caught.
                    CI.iDeleted = Convert.ToInt16(nodConfig.Attributes["deleted"].InnerText);
                }
                catch (NullReferenceException)
                {
                    CI.iDeleted = 0;
                }

                try
                {
                    CI.sCode = nodConfig.Attributes["code"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sCode = "";
                }

                try
                {
                    CI.sDescr = nodConfig.Attributes["descr"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sDescr = "";
                }

                try
                {
                    CI.sText1Qual = nodConfig.Attributes["text1qual"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sText1Qual = "";
                }

                try
                {
                    CI.sText1 = nodConfig.Attributes["text1"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sText1 = "";
                }

                try                                     //mySQL SP doesn't have this column
                {
                    CI.sText2Qual = nodConfig.Attributes["text2qual"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sText2Qual = "";
                }

                try
                {
                    CI.sText2 = nodConfig.Attributes["text2"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sText2 = "";
                }

                try
                {
                    CI.sText3Qual = nodConfig.Attributes["text3qual"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sText3Qual = "";
                }

                try
                {
                    CI.sText3 = nodConfig.Attributes["text3"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sText3 = "";
                }

                try
                {
                    CI.sStampUpdated = nodConfig.Attributes["stamp_updated"].InnerText;
                }
                catch (NullReferenceException)
                {
                    CI.sStampUpdated = "";
                }

                success = GlobalVars.dbi.ConfigItemAddorUpdate(CI, ref sErrMessage, ref iErrCode, ref iCountUpdated, ref iCountAdded);
                if (!success) break;

            }       // end foreach

            return success;
        }

        //Parse and put into account table
        public bool ParseXMLAccount(ref string sErrMessage, ref int iErrCode, ref int iCountUpdated, ref int iCountAdded)
        {
            // Follows the same pattern as ParseXMLConfig but for account elements. The counters
            // are not reset here, so they add onto whatever values the caller passes in.
            XmlNodeList nodAccounts = nodRoot.GetElementsByTagName("account"); 
            AccountItemClass AI = new AccountItemClass();

            bool success = true;

            foreach (XmlNode nodAccount in nodAccounts)
            {
                // UniqueID is a single number, and uses a different data structure.
                try
                {
                    AI.iUniqueID = Convert.ToInt32(nodAccount.InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iUniqueID = 0;
                }

                try
                {
                    AI.sAccountCode = nodAccount.Attributes["accountcode"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sAccountCode = "";
                }

                try                                     // not all schemas have the serviceno nor sname columns
                {
                    AI.iServiceNo = Convert.ToInt32(nodAccount.Attributes["serviceno"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iServiceNo = 0;
                }

                try
                {
                    AI.sName = nodAccount.Attributes["name"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sName = "";
                }

                try
                {
                    AI.sAddress1 = nodAccount.Attributes["address1"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sAddress1 = "";
                }

                try
                {
                    AI.sAddress2 = nodAccount.Attributes["address2"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sAddress2 = "";
                }

                try
                {
                    AI.sMeterSN = nodAccount.Attributes["metersn"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sMeterSN = "";
                }

                try
                {
                    AI.sAMRSN = nodAccount.Attributes["amrsn"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sAMRSN = "";
                }

                try
                {
                    AI.sRouteID = nodAccount.Attributes["routeid"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sRouteID = "";
                }

                try
                {
                    // The section ID links each account to a section row. A missing attribute
                    // stores 0.
                    AI.iSectionID = Convert.ToInt32(nodAccount.Attributes["sectionid"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iSectionID = 0;
                }

                try
                {
                    AI.iMeterTypeID = Convert.ToInt32(nodAccount.Attributes["metertypeid"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iMeterTypeID = 0;
                }

                try
                {
                    AI.iReadTypeID = Convert.ToInt32(nodAccount.Attributes["readtypeid"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iReadTypeID = 0;
                }

                try
                {
                    AI.iMeterResolutionID = Convert.ToInt32(nodAccount.Attributes["meterresolutionid"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iMeterResolutionID = 0;
                }

                try
                {
                    AI.iStatus = Convert.ToInt32(nodAccount.Attributes["status"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iStatus = 0;
                }

                // Every account gets installer 0 whatever the XML holds.
                AI.iInstallerID = 0;                // not used

                try
                {
                    AI.iOldReading = Convert.ToInt32(nodAccount.Attributes["curreading"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iOldReading = 0;
                }

                //....and mysql doesn't include
                AI.sExtraServices = "FFFFFFFFFFFF";                     // add the 6 untracked accessiorles

                try
                {
                    AI.iDeleted = Convert.ToInt16(nodAccount.Attributes["deleted"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iDeleted = 0;
                }

                try                                                                     // mysql schema doesn't have this column
                {
                    // Also read as a short, so the same OverflowException limit applies.
                    AI.iVersion = Convert.ToInt16(nodAccount.Attributes["version"].InnerText);
                }
                catch (NullReferenceException)
                {
                    AI.iVersion = 0;
                }

                try
                {
                    AI.sStampUpdated = nodAccount.Attributes["stamp_updated"].InnerText;
                }
                catch (NullReferenceException)
                {
                    AI.sStampUpdated = "";
                }

                // AI is reused for the next element. This works only because every field is
                // assigned on each pass, so any new field must be set above or it carries over
                // from the previous account.
                success = GlobalVars.dbi.AccountItemAddorUpdate(AI, ref sErrMessage, ref iErrCode, ref iCountUpdated, ref iCountAdded);
                if (!success) break;
            }       // end foreach

            return success;
        }
    } // end class SyncClass
    #endregion

    #endregion
}
