using System;
using System.Text.RegularExpressions;

namespace Common
{
    public class ProvjeraOIBa
    {
        static bool IsValidOIB(string oib)
        {
            if (String.IsNullOrEmpty(oib) || !Regex.IsMatch(oib, @"^[0-9]{11}$")) return false;

            int ostatak = 10;
            int kontrolni;

            // Each of the first ten digits updates a running remainder: add the digit mod 10 (0
            // becomes 10), double it, then take mod 11, so ostatak always stays between 1 and 10.
            for (int i = 0; i < 10; i++)
            {
                ostatak = ostatak + Int32.Parse(oib.Substring(i, 1));
                ostatak = ostatak % 10;
                if (ostatak == 0) ostatak = 10;
                ostatak *= 2;
                ostatak %= 11;
            }

            kontrolni = 11 - ostatak;

            // A final remainder of 1 gives 10, which is not a single digit, so it maps to 0.
            if (kontrolni == 10) kontrolni = 0;

            return kontrolni == Int32.Parse(oib.Substring(10, 1));

        }

        public static bool OIB_Validacija(string oib, out string error)
        {
            error = "";

            // Wrong length gets its own message; non-digit characters fail later in IsValidOIB.
            if (oib == null || oib.Length != 11)
            {
                error = "OIB mora imati 11 znamenki";
                return false;
            }

            var status = IsValidOIB(oib);
            if (!status)
            {
                error = "OIB nije formalno ispravan!";
            }

            return status;
        }
    }
}
