// Stand-in for Toughbook_DotNET, the rugged laptop's GPS support: a device, so this is a plain
// stand-in. The comm port is any file path; the position is that of the first $GPGGA sentence
// read from it, given as decimal degrees in text (south and west negative).
using System;
using System.Globalization;
using System.IO;

namespace Toughbook_DotNET
{
    public class GPS
    {
        private string sCommPort;

        public GPS(string sPort)
        {
            sCommPort = sPort;
        }

        public bool ReadPosition(ref string sLatitude, ref string sLongitude)
        {
            string[] aLines;
            try
            {
                aLines = File.ReadAllLines(sCommPort);
            }
            catch (Exception)
            {
                return false;
            }
            foreach (string sLine in aLines)
            {
                // $GPGGA,time,ddmm.mmmm,N|S,dddmm.mmmm,E|W,fix,...
                string[] aFields = sLine.Trim().Split(',');
                if (aFields[0] != "$GPGGA")
                {
                    continue;
                }
                double dLat, dLong;
                if (aFields.Length < 7 || aFields[6] == "0" ||
                    !ToDegrees(aFields[2], aFields[3], "S", out dLat) ||
                    !ToDegrees(aFields[4], aFields[5], "W", out dLong))
                {
                    return false;
                }
                sLatitude = dLat.ToString("0.000000", CultureInfo.InvariantCulture);
                sLongitude = dLong.ToString("0.000000", CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        private static bool ToDegrees(string sValue, string sHemisphere, string sNegative, out double dDegrees)
        {
            double dRaw;
            dDegrees = 0;
            if (!Double.TryParse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dRaw))
            {
                return false;
            }
            dDegrees = Math.Floor(dRaw / 100) + (dRaw % 100) / 60;
            if (sHemisphere == sNegative)
            {
                dDegrees = -dDegrees;
            }
            return true;
        }
    }
}
