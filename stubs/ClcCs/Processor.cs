// Stand-in written for this project: the payment server behind the replacement ClcCs library (neither can be had).
// It approves or refuses a transaction from its own data. CLC_OFFLINE=1 in the environment puts it offline: the
// library then approves auths offline and the processor refuses everything else until it is back.
// Card types by account prefix: 1 Visa, 2 MasterCard, 3 Amex, 4 Discover, 5 Diners, 6 JCB, 7 private label/gift,
// 0 other. Account type 1 (setAccountType) or pinpad data (a DUKPT value) makes a sale or refund a debit one.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Rec = System.Collections.Generic.Dictionary<string, string>;

namespace ClcCs
{
    static class Processor
    {
        static readonly string[] Prefixes = { "^4", "^5[1-5]", "^3[47]", "^(6011|65)", "^3[068]", "^35", "^7" };

        public static bool Online => Environment.GetEnvironmentVariable("CLC_OFFLINE") != "1";

        // Why the processor refuses the transaction, or null when it approves it.
        public static string Refuse(Rec t, string type)
        {
            string account = Journal.Get(t, "Account");
            if (account == "")
                return "Account number missing";
            if (type != "REDEEM" && type != "ISSUE" && !Luhn(account))
                return "Invalid card number " + account;
            if (Journal.Num(t, "Amount") <= 0 && type != "INQUIRE" && type != "DEACTIVATE")
                return "Amount must be greater than zero";
            if (type == "FORCE" && Journal.Get(t, "AuthCode") == "")
                return "A force needs an auth code";
            if ((type == "SALE" || type == "CREDIT") && (Journal.Get(t, "AccountType") == "1" || Journal.Get(t, "DUKPTValue") != "")
                && Journal.Get(t, "PINBlock") == "")
                return "A debit transaction needs a PIN block";
            return Online || type == "AUTH" ? null : "Processor offline";
        }

        public static bool Luhn(string account)
        {
            int sum = 0;
            for (int i = 0; i < account.Length; i++)
            {
                int d = account[account.Length - 1 - i] - '0';
                if (d < 0 || d > 9)
                    return false;
                if (i % 2 == 1 && (d *= 2) > 9)
                    d -= 9;
                sum += d;
            }
            return sum % 10 == 0;
        }

        public static int CardType(string account) =>
            Array.FindIndex(Prefixes, p => Regex.IsMatch(account, p)) + 1;

        // Six digits hashed from every field of the approved transaction, its id included.
        public static string AuthCode(Rec t)
        {
            uint h = 17;
            foreach (var p in t.OrderBy(p => p.Key, StringComparer.Ordinal))
                foreach (char c in p.Key + "=" + p.Value)
                    h = h * 31 + c;
            return (h % 1000000).ToString("D6");
        }

        // What a transaction type does to the card's balance (balance true) or to the merchant's batch total.
        public static int Sign(string type, bool balance)
        {
            if (type == "INQUIRE" || type == "VOID")
                return 0;
            if (balance)
                return new[] { "ACTIVATE", "ADJUST", "CREDIT", "ISSUE" }.Contains(type) ? 1 : -1;
            return type == "CREDIT" || type == "DEACTIVATE" ? -1 : 1;
        }
    }
}
