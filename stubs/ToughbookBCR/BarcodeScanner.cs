// Stand-in for Panasonic.Toughbook.BCR, the rugged laptop's barcode reader: a device, so this is
// a plain stand-in. The scanner opens when the environment variable FENVILIA_BARCODE_FILE names a
// readable text file; each Read returns the file's next line as a scanned code ("" past the end).
using System;
using System.IO;

namespace Panasonic.Toughbook.BCR
{
    public class BarcodeScanner
    {
        private string[] aCodes;
        private int iNext;

        public bool Open()
        {
            string sFile = Environment.GetEnvironmentVariable("FENVILIA_BARCODE_FILE");
            try
            {
                aCodes = File.ReadAllLines(sFile);
                iNext = 0;
                return true;
            }
            catch (Exception)
            {
                aCodes = null;
                return false;
            }
        }

        public string Read()
        {
            if (aCodes == null || iNext >= aCodes.Length)
            {
                return "";
            }
            return aCodes[iNext++].Trim();
        }
    }
}
