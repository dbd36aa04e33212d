// Stand-in written for this project: the PIN pad device driven by the replacement ClcCs library. It reads the PIN
// typed on standard input (4 to 12 digits) and counts its entries in pinpad.txt in the journal folder. The PIN
// block is the ISO 9564 format-0 block of PIN and account number, masked with a key drawn from that counter; the
// DUKPT value is the key serial number (device id and counter) and the key pointer the counter's lowest set bit.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ClcCs
{
    class Pinpad
    {
        public string PINBlock = "", DUKPTValue = "", KeyPointer = "";

        public bool RequestEntry(string dir, string accountNum, uint amount, bool showAmount)
        {
            Console.Write("[pinpad] " + (showAmount ? amount / 100 + "." + (amount % 100).ToString("D2") + " " : "") + "ENTER PIN: ");
            string pin = (Console.ReadLine() ?? "").Trim();
            if (!Regex.IsMatch(pin, @"^\d{4,12}$"))
                return false;
            string file = Path.Combine(dir, "pinpad.txt");
            ulong n = (File.Exists(file) ? ulong.Parse(File.ReadAllText(file)) : 0) + 1;
            File.WriteAllText(file, n.ToString());

            string digits = Regex.Replace(accountNum, @"\D", "");
            string pan = digits.Length > 1 ? digits.Substring(0, digits.Length - 1) : "";
            pan = "0000" + pan.Substring(Math.Max(0, pan.Length - 12)).PadLeft(12, '0');
            string pinField = ("0" + pin.Length.ToString("X") + pin).PadRight(16, 'F');
            ulong block = Convert.ToUInt64(pinField, 16) ^ Convert.ToUInt64(pan, 16) ^ (n * 0x9E3779B97F4A7C15UL);
            PINBlock = block.ToString("X16");
            DUKPTValue = "FFFF987654" + n.ToString("X10");
            int bit = 0;
            while ((n >> bit & 1) == 0)
                bit++;
            KeyPointer = bit.ToString();
            return true;
        }

        public void ShowDone() => Console.WriteLine("[pinpad] DONE");
    }
}
