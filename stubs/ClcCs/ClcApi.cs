// Replacement written for this project for the card-payment client library ClcCs.ClcApi, which can't be had: only
// the members the console test driver (src/Driver/Program.cs) calls. The transaction fields live in one table that
// is sent to the stand-in Processor and, once approved, kept in the Journal; amounts are in cents. The library's
// dialogs (ui...) are console stand-ins that ask on standard input, showing the current value in brackets (an
// empty line keeps it). Windows folders such as C:\911\DATA become plain folders (911/DATA) under the working
// directory elsewhere. clccs.ini in the message folder gives Merchants=, Processors= (comma lists), TestMode= and
// TestAccount= (1 or 0); CLCUI.ini there holds the dialogs' Key=1 fields. With a log level above 0 each decision
// is added to clc.log in the journal folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Rec = System.Collections.Generic.Dictionary<string, string>;

namespace ClcCs
{
    public class ClcApi
    {
        static readonly string[] CardFields = { "Account", "ExpDate", "HolderName", "AccountType" };
        static readonly string[] Customer =
            { "CustomerName", "CustomerFirstName", "CustomerLastName", "CustomerNumber", "CustomerAddress", "CustomerZipCode" };
        Rec t = new Rec(), ses = new Rec();
        string messageDir = "", journalDir = "", errText = "";
        int logLevel;
        bool storeAfterTrans, transResult, isTestMode, isTestAccount;
        List<Rec> finalized = new List<Rec>(), unFinalized = new List<Rec>();
        readonly Pinpad pinpad = new Pinpad();

        Journal J => new Journal(journalDir);
        string S(string key) => Journal.Get(t, key);
        uint U(string key) => (uint)Journal.Num(t, key);
        void Set(string key, object value) => t[key] = value.ToString();

        static string LocalDir(string dir) =>
            Path.DirectorySeparatorChar == '\\' ? dir : Regex.Replace(dir, "^[A-Za-z]:", "").Replace('\\', '/').TrimStart('/');

        public void setLogLevel(int level) => logLevel = level;
        public void setMessageDir(string dir) => messageDir = LocalDir(dir);
        public void setJournalDir(string dir) => journalDir = LocalDir(dir);
        public bool isServerOnline() => Processor.Online;
        public string getErrText() => errText;

        // Transaction fields
        public void setAccountNum(string accountNum) => Set("Account", accountNum);
        public string getAccountNum() => S("Account");
        public void setExpDate(int mmyy) => Set("ExpDate", mmyy.ToString("D4"));
        public void setExpDate2(int year, int month) => Set("ExpDate", (month * 100 + year % 100).ToString("D4"));
        public string getExpDate() => S("ExpDate");
        public string getHolderName() => S("HolderName");
        public void setAmount(uint amount) => Set("Amount", amount);
        public uint getAmount() => U("Amount");
        public void setTaxAmount(uint amount) => Set("TaxAmount", amount);
        public uint getTaxAmount() => U("TaxAmount");
        public uint getTip() => U("Tip");
        public void setCashBackAmount(uint amount) => Set("CashBackAmount", amount);
        public void setMoneyAmount(uint amount) => Set("MoneyAmount", amount);
        public void setOperatorName(string name) => Set("Operator", name);
        public string getOperatorId() => S("Operator");
        public void setTableNumString(string table) => Set("Table", table);
        public void setStaionIdString(string station) => Set("Station", station);
        public void setInvoiceNum(string invoice) => Set("Invoice", invoice);
        public string getInstanceId() => S("Invoice");
        public void setCVCNum(int cvc) => Set("CVC", cvc);
        public void setNonTaxable(bool nonTaxable) => Set("NonTaxable", nonTaxable);
        public void setIsCommercialCardFlag() => Set("Commercial", true);
        public void setAccountType(int type) => Set("AccountType", type);
        public void setPromoCode(int code) => Set("PromoCode", code);
        public void setUnits(int units) => Set("Units", units);
        public void setSKU(string sku) => Set("SKU", sku);
        public void setCustomerFirstName(string name) => Set("CustomerFirstName", name);
        public void setCustomerLastName(string name) => Set("CustomerLastName", name);
        public void setCustomerAddress(string address) => Set("CustomerAddress", address);
        public void setCustomerZipCode(string zip) => Set("CustomerZipCode", zip);
        public void setPINBlock(string block) => Set("PINBlock", block);
        public void setDUKPTValue(string value) => Set("DUKPTValue", value);
        public void setKeyPointer(string pointer) => Set("KeyPointer", pointer);
        public void setAuthCode(string code) => Set("AuthCode", code);
        public string getAuthCode() => S("AuthCode");
        public void setTag(string tag) => Set("Tag", tag);
        public string getTag() => S("Tag");
        public void setStoreCardAfterTrans(bool store) => storeAfterTrans = store;
        public uint getTransId() => U("TransId");
        public string getTransType() => S("TransType");
        public bool getOfflineFlag() => S("Offline") == "1";
        public bool getCanForce() => S("TransType") == "AUTH" && S("Final") == "0";
        public int getCardCode() => Processor.CardType(S("Account"));
        public int getBalanceAmount() => (int)Journal.Num(t, "Balance");
        public bool getIsPrepaid() => J.Trans.Any(r => Journal.Get(r, "Account") == S("Account") && Journal.Get(r, "TransType") == "ACTIVATE");
        public bool getTransactionResult() => transResult;

        public void resetTransData()
        {
            t.Clear();
            storeAfterTrans = false;
        }

        // Track 1 (%B account ^ name ^ YYMM ...?) and track 2 (;account = YYMM ...?)
        public void setTrackData(string track)
        {
            Match m1 = Regex.Match(track, @"%[Bb](\d+)\^([^^]*)\^(\d\d)(\d\d)"), m2 = Regex.Match(track, @";(\d+)=(\d\d)(\d\d)");
            Match m = m1.Success ? m1 : m2;
            int n = m.Groups.Count;
            Set("Account", m.Groups[1].Value);
            Set("ExpDate", m.Groups[n - 1].Value + m.Groups[n - 2].Value);
            Set("HolderName", m1.Groups[2].Value.Trim());
        }

        public void sesSetValue(string key, string value) => ses[key] = value;
        public void sesSetStringValue(string key, string value) => ses[key] = value;
        public string sesGetStringValue(string key) => Journal.Get(ses, key);

        // Transactions: 0 when approved, 1 when refused (getErrText says why).
        public uint auth() => Send("AUTH");
        public uint sale() => Send("SALE");
        public uint credit() => Send("CREDIT");
        public uint force() => Send("FORCE");
        public uint inquire() => Send("INQUIRE");
        public uint redemption() => Send("REDEEM");
        public uint issuance() => Send("ISSUE");

        uint Send(string type)
        {
            Journal j = J;
            foreach (string key in new[] { "TransId", "TransType", "Final", "Offline", "Balance" })
                t.Remove(key);
            if (type != "FORCE")
                t.Remove("AuthCode");
            string tag = S("Tag");
            bool tagFound = S("Account") != "" || tag == "" || LoadCard(j, tag);
            if (type == "DEACTIVATE")
                Set("Amount", j.Balance(S("Account")));
            string why = tagFound ? Processor.Refuse(t, type) : "No stored card with tag " + tag;
            if (why != null)
            {
                Fail(why);
                return 1;
            }
            if (type == "INQUIRE")
                Set("Balance", j.Balance(S("Account")));
            Set("TransId", j.NextId);
            Set("TransType", type);
            if (type == "AUTH")
                Set("Final", 0);
            if (!Processor.Online)
                Set("Offline", 1);
            else if (type != "FORCE")
                Set("AuthCode", Processor.AuthCode(t));
            j.Lines.Add(new Rec(t));
            if (storeAfterTrans)
                StoreCard(j, tag != "" ? tag : S("TransId"));
            j.Save();
            Log(type + " " + S("TransId") + " approved");
            transResult = true;
            errText = "";
            return 0;
        }

        bool Fail(string why)
        {
            errText = why;
            transResult = false;
            Log("refused: " + why);
            return false;
        }

        void Log(string line)
        {
            if (logLevel > 0)
                File.AppendAllText(Path.Combine(J.Dir, "clc.log"), DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
        }

        public bool addTip2(uint transId, uint tip, uint amount)
        {
            Journal j = J;
            Rec r = j.Find(transId);
            if (r == null)
                return Fail("No transaction " + transId);
            r["Tip"] = tip.ToString();
            r["Amount"] = amount.ToString();
            r["Final"] = "1";
            j.Save();
            t = new Rec(r);
            return true;
        }

        // Offline approvals
        public string copyRushApprovalTransIdString() =>
            string.Join(",", J.Trans.Where(r => Journal.Get(r, "Offline") == "1").Select(r => r["TransId"]));

        public void realAuth(uint transId)
        {
            Journal j = J;
            Rec r = j.Find(transId);
            transResult = false;
            if (r == null || Journal.Get(r, "Offline") != "1")
                errText = "No offline approval " + transId;
            // Checked again like any transaction but an auth, which is refused while the processor is offline.
            else if ((errText = Processor.Refuse(r, "SEND")) == null)
            {
                r.Remove("Offline");
                r["AuthCode"] = Processor.AuthCode(r);
                j.Save();
                t = new Rec(r);
                transResult = true;
                errText = "";
            }
        }

        // Stored cards
        public bool storeCard(string tag)
        {
            Journal j = J;
            if (!StoreCard(j, tag))
                return false;
            j.Save();
            return true;
        }

        bool StoreCard(Journal j, string tag)
        {
            if (S("Account") == "")
                return Fail("Account number missing");
            Set("Tag", tag);
            j.Cards.RemoveAll(c => c["Tag"] == tag);
            var card = new Rec { ["Tag"] = tag };
            foreach (string key in CardFields)
                card[key] = S(key);
            foreach (var p in ses)
                card["ses:" + p.Key] = p.Value;
            j.Cards.Add(card);
            return true;
        }

        public bool loadCard(string tag) => LoadCard(J, tag) || Fail("No stored card with tag " + tag);

        bool LoadCard(Journal j, string tag)
        {
            Rec card = j.Cards.FirstOrDefault(c => c["Tag"] == tag);
            if (card == null)
                return false;
            foreach (var p in card)
                if (p.Key.StartsWith("ses:")) ses[p.Key.Substring(4)] = p.Value; else t[p.Key] = p.Value;
            return true;
        }

        public bool deleteCard(string tag)
        {
            Journal j = J;
            if (j.Cards.RemoveAll(c => c["Tag"] == tag) == 0)
                return Fail("No stored card with tag " + tag);
            j.Save();
            Set("Tag", tag);
            return true;
        }

        // Journal and batches
        public bool loadTransactionByTransId(uint transId, bool currentBatch)
        {
            Rec r = J.Batch(currentBatch).FirstOrDefault(l => Journal.Get(l, "TransId") == transId.ToString());
            if (r == null)
                return Fail("No transaction " + transId + " in the " + (currentBatch ? "current" : "previous") + " batch");
            t = new Rec(r);
            return true;
        }

        public uint findTransIdByInvoiceId(uint invoiceId, bool startFromTop)
        {
            var found = J.Trans.Where(l => Journal.Get(l, "Invoice") == invoiceId.ToString());
            Rec r = startFromTop ? found.FirstOrDefault() : found.LastOrDefault();
            return r == null ? 0 : uint.Parse(r["TransId"]);
        }

        public void setBatchNum(ushort index, uint batchNum)
        {
            Journal j = J;
            j.Lines.Add(new Rec { ["Batch"] = batchNum.ToString(), ["Index"] = index.ToString() });
            j.Save();
        }

        static bool Counts(Rec r) => Processor.Sign(Journal.Get(r, "TransType"), false) != 0;

        static long Total(IEnumerable<Rec> recs, int cardType = -1) =>
            recs.Where(r => cardType < 0 || Processor.CardType(Journal.Get(r, "Account")) == cardType)
                .Sum(r => Processor.Sign(Journal.Get(r, "TransType"), false) * Journal.Num(r, "Amount"));

        // The card types found in the previous and the current batch, in the order they first appear.
        List<int> CardTypes()
        {
            Journal j = J;
            return j.Batch(false).Concat(j.Batch(true)).Where(Counts).Select(r => Processor.CardType(Journal.Get(r, "Account"))).Distinct().ToList();
        }

        public int getBatchCardTypeCount() => CardTypes().Count;
        public int getBatchCardType(ushort index) => CardTypes()[index];
        public long getBatchTotal(ushort index) => Total(J.Batch(true), CardTypes()[index]);
        public long getPreviousBatchTotal(ushort index) => Total(J.Batch(false), CardTypes()[index]);

        public void getJournalInfo()
        {
            List<Rec> batch = J.Batch(true).Where(Counts).ToList();
            finalized = batch.Where(r => Journal.Get(r, "Final") != "0").ToList();
            unFinalized = batch.Except(finalized).ToList();
        }

        public int getFinalizedCount() => finalized.Count;
        public long getFinalizedTotal() => Total(finalized);
        public string getFinalizedTransIdString() => string.Join(",", finalized.Select(r => r["TransId"]));
        public int getUnFinalizedCount() => unFinalized.Count;
        public long getUnFinalizedTotal() => Total(unFinalized);
        public string getUnFinalizedTransIdString() => string.Join(",", unFinalized.Select(r => r["TransId"]));

        // Configuration files in the message folder
        Rec Ini(string name)
        {
            var d = new Rec(StringComparer.OrdinalIgnoreCase);
            string f = Path.Combine(messageDir, name);
            if (File.Exists(f))
                foreach (string line in File.ReadAllLines(f))
                {
                    string[] p = line.Split(new[] { '=' }, 2);
                    if (p.Length == 2)
                        d[p[0].Trim()] = p[1].Trim();
                }
            return d;
        }

        static bool Flag(Rec ini, string key) => new[] { "1", "YES", "TRUE" }.Contains(Journal.Get(ini, key).ToUpperInvariant());
        string[] List(string key) => Journal.Get(Ini("clccs.ini"), key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        public int getMerchantListCount() => List("Merchants").Length;
        public int getMerchantListData(ushort index) => int.Parse(List("Merchants")[index]);

        public string getProcessorName(ushort index)
        {
            string[] names = List("Processors");
            return index < names.Length ? names[index].Trim() : "";
        }

        public void retrieveInfo()
        {
            Rec ini = Ini("clccs.ini");
            isTestMode = Flag(ini, "TestMode");
            isTestAccount = Flag(ini, "TestAccount");
        }

        public bool getIsTestMode() => isTestMode;
        public bool getIsTestAccount() => isTestAccount;
        public bool UIGetIniField(string key) => Flag(Ini("CLCUI.ini"), key);

        // Pinpad
        public bool pinpadRequestEntry(string accountNum, uint amount, bool showAmount) => pinpad.RequestEntry(J.Dir, accountNum, amount, showAmount);
        public string pinpadGetPINBlock() => pinpad.PINBlock;
        public string pinpadGetDUKPTValue() => pinpad.DUKPTValue;
        public string pinpadGetKeyPointer() => pinpad.KeyPointer;
        public void pinpadShowDone() => pinpad.ShowDone();

        // Dialogs
        string Ask(string field)
        {
            Console.Write(field + " [" + S(field) + "]: ");
            string line = Console.ReadLine();
            if (!string.IsNullOrWhiteSpace(line))
                t[field] = line.Trim();
            return S(field);
        }

        bool Show(bool ok)
        {
            Console.WriteLine(ok ? "Approved: transaction " + S("TransId") + ", code " + S("AuthCode") + ", amount " + S("Amount") : "Declined: " + errText);
            return ok;
        }

        bool Dialog(string type, params string[] fields)
        {
            Console.WriteLine("[" + type + "] " + string.Join(" ", Customer.Select(k => S(k) != "" ? S(k) : Journal.Get(ses, k)).Where(v => v != "")));
            foreach (string field in fields)
                Ask(field);
            return Show(Send(type) == 0);
        }

        public bool uiAuth() => Dialog("AUTH", "Account", "ExpDate", "Invoice", "Amount");
        public bool uiSale() => Dialog("SALE", "Account", "ExpDate", "Invoice", "Amount");
        public bool uiCredit() => Dialog("CREDIT", "Account", "ExpDate", "Invoice", "Amount");
        public bool uiActivate() => Dialog("ACTIVATE", "Account", "ExpDate", "Amount");
        public bool uiDeactivate() => Dialog("DEACTIVATE", "Account");
        public bool uiAdjustBalance() => Dialog("ADJUST", "Account", "Amount");
        public bool uiInquire() => Dialog("INQUIRE", "Account");

        public bool uiStoreCard()
        {
            Console.WriteLine("[STORE CARD]");
            string tag = Ask("Tag");
            Ask("Account");
            Ask("ExpDate");
            bool ok = storeCard(tag);
            Console.WriteLine(ok ? "Stored " + S("Account") + " as tag " + tag : "Declined: " + errText);
            return ok;
        }

        public bool uiAddTip()
        {
            Console.WriteLine("[ADD TIP]");
            uint.TryParse(Ask("TransId"), out uint transId);
            uint.TryParse(Ask("Tip"), out uint tip);
            Rec r = J.Find(transId) ?? new Rec();
            return Show(addTip2(transId, tip, (uint)(Journal.Num(r, "Amount") - Journal.Num(r, "Tip") + tip)));
        }

        public bool uiVoid()
        {
            Console.WriteLine("[VOID]");
            uint.TryParse(Ask("TransId"), out uint transId);
            Journal j = J;
            Rec r = j.Find(transId);
            if (r == null || r["TransType"] == "VOID")
                return Show(Fail("No transaction " + transId + " to void"));
            r["TransType"] = "VOID";
            j.Save();
            t = new Rec(r);
            return Show(true);
        }

        public bool uiAccountActivity()
        {
            Console.WriteLine("[ACCOUNT ACTIVITY]");
            string account = Ask("Account");
            Journal j = J;
            var recs = j.Trans.Where(r => Journal.Get(r, "Account") == account).ToList();
            foreach (Rec r in recs)
                Console.WriteLine(r["TransId"] + " " + Journal.Get(r, "TransType") + " " + Journal.Get(r, "Amount"));
            Console.WriteLine("Balance: " + j.Balance(account));
            return recs.Count > 0;
        }
    }
}
