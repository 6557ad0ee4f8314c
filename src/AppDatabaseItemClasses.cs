/*
 * Plain data records for an account, an install upload and a config entry, made up of public
 * fields only. Each constructor calls its own Init, which can also be called again to reset a
 * reused instance. Text fields start as empty strings rather than null, and numbers start at zero,
 * except two UpdateInstall fields that start at -1.
 */
using System;
namespace Fenvilia {
    /// <summary>
    /// Account record where the meter serial, AMR serial, route and resolution each have a current
    /// and a new value, beside both readings, the status, the coordinates and the update stamps,
    /// which are held as strings.
    /// </summary>
    class AccountItemClass {
        public Int32 iUniqueID;
        public String sAccountCode;
        public int iServiceNo;
        public String sName;
        public String sAddress1;
        public String sAddress2;
        public String sMeterSN;   // meter on site
        public String sNewMeterSN;   // meter on site
        public String sAMRSN;       // amr on site
        public String sNewAMRSN;       // amr on site
        public String sRouteID;  // meter set route
        public String sNewRouteID;  // meter set route
        public int iSectionID;
        public int iMeterTypeID;
        public int iReadTypeID;
        public int iMeterResolutionID;
        public int iNewMeterResolutionID;
        public int iOldReading;
        public int iNewReading;
        public int iStatus;
        public int iInstallerID;
        public int iDeviceTypeID;
        public String sLatitude;
        public String sLongitude;
        public String sExtraServices;
        public String sStampUpdated;
        public String sStampStatusChange;
        public Int16 iDeleted;
        public int iVersion;
        /// <summary>
        /// Defaults are set through Init, so a new object and a reset object end up with the same
        /// values.
        /// </summary>
        public AccountItemClass() {
            Init();
        }
        /// <summary>
        /// Sets every field back to an empty string or zero, so a reused object carries nothing
        /// over from the account it held before, and callers can use the strings without null
        /// checks.
        /// </summary>
        public void Init() {
            iUniqueID = 0;
            sAccountCode = "";
            iServiceNo = 0;
            sName = "";
            sAddress1 = "";
            sAddress2 = "";
            iSectionID = 0;
            iMeterTypeID = 0;
            sMeterSN = "";
            sNewMeterSN = "";
            sAMRSN = "";
            sNewAMRSN = "";
            iReadTypeID = 0;
            iMeterResolutionID = 0;
            iNewMeterResolutionID = 0;
            sRouteID = "";
            sNewRouteID = "";
            iOldReading = 0;
            iNewReading = 0;
            iStatus = 0;
            iInstallerID = 0;
            iDeviceTypeID = 0;
            sLatitude = "";
            sLongitude = "";
            sExtraServices = "";
            sStampUpdated = "";
            sStampStatusChange = "";
            iDeleted = 0;
            iVersion = 0;
        }
    }
    /// <summary>
    /// One install as it is uploaded: old and new values side by side. iNewMeterResolutionID and
    /// iDeviceType start at -1, as AssemblePost sends them only when above -1.
    /// </summary>
    class UpdateInstall {
        public int iInstallerID;
        public int iUniqueID;
        public String sNewMeterSN;
        public String sOldMeterSN;
        public String sNewAMRSN;
        public String sOldAMRSN;
        public String sNewRouteID;
        public String sOldRouteID;
        public int iNewMeterResolutionID;
        public int iOldReading;
        public int iNewReading;
        public int iStatus;
        public int iDeviceType;
        public String sLatitude;
        public String sLongitude;
        public String sExtraServices;
        public String sStampStatusChange;
        public UpdateInstall() {
            Init();
        }
        /// <summary>
        /// Reset used by the constructor; calling it between uploads stops one install's old and
        /// new values from leaking into the next.
        /// </summary>
        public void Init() {
            iInstallerID = 0;
            iUniqueID = 0;
            sNewMeterSN = "";
            sOldMeterSN = "";
            sNewAMRSN = "";
            sOldAMRSN = "";
            sNewRouteID = "";
            sOldRouteID = "";
            // The -1 is set here rather than left to the field's default of zero, so it holds
            // after construction and after any later reset.
            iNewMeterResolutionID = -1;
            iOldReading = 0;
            iNewReading = 0;
            iStatus = 0;
            iDeviceType = -1;
            sLatitude = "";
            sLongitude = "";
            sExtraServices = "";
            sStampStatusChange = "";
        }
    }
    /// <summary>
    /// Config row: a code and description, three qualifier and text pairs, three integers, an
    /// update stamp, a deleted flag and a version.
    /// </summary>
    class ConfigItemClass {
        public int iUniqueID;
        public int iConfigID;
        public String sCode;
        public String sDescr;
        public String sText1Qual;
        public String sText1;
        public String sText2Qual;
        public string sText2;
        public String sText3Qual;
        public String sText3;
        public int iLong1;
        public int iLong2;
        public int iLong3;
        public string sStampUpdated;
        public Int16 iDeleted;
        public int iVersion;
        public ConfigItemClass() {
            Init();
        }
        /// <summary>
        /// Clears every text field to an empty string, and sets iUniqueID, the three iLong values,
        /// iDeleted and iVersion to zero.
        /// </summary>
        public void Init() {
            iUniqueID = 0;
            sCode = "";
            sDescr = "";
            sText1Qual = "";
            sText1 = "";
            sText2Qual = "";
            sText2 = "";
            sText3Qual = "";
            sText3 = "";
            iLong1 = 0;
            iLong2 = 0;
            iLong3 = 0;
            sStampUpdated = "";
            iDeleted = 0;
            iVersion = 0;
        }

    }
}
