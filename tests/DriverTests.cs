/*
 * Each test drives Driver.exe through Run, once per command. All commands in one test share its
 * folder, so a later command sees the transactions, stored cards and batches that earlier ones
 * left. The offline field sets the processor state for the next Run only, so a test can flip it
 * between commands. Config writes ini files into 911/MESSAGES. Code pulls an approval code out of
 * output so codes from different runs can be compared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// Runs the console test driver as its users do: `mono Driver.exe <command>` with typed lines on standard input,
// each test in a fresh working folder (the library's folders 911/DATA and 911/MESSAGES land there). Driver.exe
// lies beside the test assembly's original (CodeBase), not its shadow copy.
public class DriverTests : IDisposable
{
    const string Track = "%B4788250000028291^DOE/JOHN^15121015432112345678?;4788250000028291=15121015432112345678?";
    static readonly string Exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(DriverTests).Assembly.CodeBase).LocalPath), "Driver.exe");
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own uniquely named folder,
    /// and Dispose deletes it recursively.
    /// </summary>
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "driver-" + Guid.NewGuid().ToString("N"))).FullName;
    bool offline;

    public void Dispose() => Directory.Delete(dir, true);

    string Run(string command, params string[] lines)
    {
        var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" " + command)
        {
            WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
        };
        // The variable is set both ways so a value inherited from the runner's environment has no
        // effect; Processor.Online treats only "1" as offline.
        psi.EnvironmentVariables["CLC_OFFLINE"] = offline ? "1" : "0";
        using (var p = Process.Start(psi))
        {
            // The trailing newline lets the last typed line be read. Closing the input afterwards
            // means any further prompt reads end of input instead of waiting.
            p.StandardInput.Write(string.Join("\n", lines) + "\n");
            p.StandardInput.Close();
            // Output is read to the end before WaitForExit so a full output pipe cannot block the
            // child.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    void Config(string file, string text)
    {
        Directory.CreateDirectory(Path.Combine(dir, "911", "MESSAGES"));
        File.WriteAllText(Path.Combine(dir, "911", "MESSAGES", file), text);
    }

    /// <summary>
    /// The optional space matches both "OK:123456" and "OK: 123456"; with no match the result is
    /// "".
    /// </summary>
    static string Code(string output) => Regex.Match(output, @"OK: ?(\d{6})").Groups[1].Value;

    [Fact]
    public void Usage_IsListedWithoutArgument_AndOneCharacterIsRefused()
    {
        Assert.Contains("ca: credit card auth (swipe)", Run(""));
        Assert.Contains("Arguments must contains at least two words", Run("c"));
    }

    [Fact]
    public void GiftCard_SaleThenInquiryShowsBalance()
    {
        Assert.Matches(@"OK:\d{6}", Run("gs"));
        // Processor.Sign gives a sale -1 toward the balance, so the sale's amount of 100 shows as
        // -100.
        Assert.Contains("Balance:-100", Run("gi"));
    }

    [Fact]
    public void CreditCard_SwipedAuthTipAndForce()
    {
        string swiped = Run("ca");
        Assert.Contains("ID: 1\nAmount: 100\nTaxAmount: 2\nTransType: AUTH\nOfflineFlag:False\nCanForce : True", swiped);
        Assert.Contains("AccountNum: 4788250000028291", swiped);
        string manual = Run("cm");
        // AuthCode hashes every field of the transaction, its id included, so the two runs get
        // different codes.
        Assert.NotEqual(Code(swiped), Code(manual));
        string tip = Run("ct");
        Assert.Contains("AddTip Ok: " + Code(tip), tip);
        Assert.Contains("OK: 123456", Run("cf"));
    }

    [Fact]
    public void StoreCard_StoreLoadSaleByTagDelete()
    {
        Assert.Contains("CardCode:1\nTagNum:T1", Run("ss", "T1", "2", Track));
        string loaded = Run("sl", "T1");
        Assert.Contains("ExpDate: 1215\nName: Test10\nNumber: 1231", loaded);
        Assert.Contains("Holder Name:DOE/JOHN", loaded);
        Assert.Contains("OK,Trans-ID: 1", Run("s2", "T1"));
        Assert.Contains("the tag of the card : MYTAG", Run("s1", "1", "MYTAG"));
        Assert.Contains("the tag of the card : \n", Run("s1", "0"));
        Assert.Contains("Account Number: 4111111111111111", Run("sl", "MYTAG"));
        Assert.Contains("TagNum: T1", Run("sd", "T1"));
        Assert.Contains("Load Card failed", Run("sl", "T1"));
    }

    [Fact]
    public void DebitCard_SaleWithPinAndRefundWithBadPin()
    {
        string sale = Run("ds", Track, "1234");
        // In a fresh folder the pinpad counter is 1, whose lowest set bit is bit 0, hence
        // KeyPointer 0. The DUKPT value is 10 fixed characters plus the counter as 10 hex digits.
        Assert.Matches(@"PINBlock is: [0-9A-F]{16}\nDUKPTValue is: [0-9A-F]{20}\nKeyPointer is: 0", sale);
        Assert.Matches(@"OK:\d{6}", sale);
        // A two-digit PIN fails the 4-to-12-digit check, so RequestEntry returns false.
        Assert.Contains("Pinpad request entry failed!", Run("dr", Track, "12"));
    }

    [Fact]
    public void Transaction_LoadsAnAuthByItsId()
    {
        string code = Code(Run("ca"));
        Assert.Contains("Account Number:4788250000028291\nInvoice Number:BANQUET1234\nExpDate: 1215\nOperator Number: JOESMITH\n"
            + "Amount: 100\nTip: 0\nApproval code: " + code, Run("tl", "1", "1"));
    }

    [Fact]
    public void FindTransId_ByInvoiceFromTopAndBottom()
    {
        Run("u2", "4111111111111111", "1225", "77", "");
        Run("u2", "5472105555444434", "1225", "77", "");
        Assert.Contains("transID:1", Run("ft", "1", "77"));
        Assert.Contains("transID:2", Run("ft", "2", "77"));
    }

    [Fact]
    public void Batch_CardTypesTotalsAndFinalizedLists()
    {
        Run("cm");
        Run("c1");
        // CardType is the index of the first matching prefix plus one, so 1 comes from the "^4"
        // pattern and 4 from "^(6011|65)".
        Assert.Contains("Batch CardType Count:2\nBatch CardType1:1\nBatch CardType2:4", Run("bt"));
        Assert.Contains("1 : Batch Total 1.00\n4 : Batch Total 1.00", Run("bc"));
        Assert.Contains("UnFinalizeTrans:1", Run("b3"));
        Assert.Contains("FinalizeTrans:2", Run("b6"));
        // The tip completes the auth, so both transactions now count as finalized.
        Run("ct");
        Assert.Contains("FinalizeCount:2", Run("b4"));
        Assert.Contains("UnFinalizeTotal:100", Run("b2"));
        Assert.Contains("FinalizeTotal:450", Run("b5"));
    }

    [Fact]
    public void MerchantList_ComesFromTheConfigFile()
    {
        Assert.Contains("Merchant List Count:0", Run("ml"));
        Config("clccs.ini", "Merchants=501,502\n");
        Assert.Contains("Merchant List Count:2\nMerchant 501\nMerchant 502", Run("ml"));
    }

    [Fact]
    public void RealAuth_SendsTheChosenOfflineAuth()
    {
        offline = true;
        Assert.Contains("OfflineFlag:True", Run("ca"));
        offline = false;
        Assert.Matches(@"Rush Approval status:\d{6}", Run("ro", "0"));
    }

    [Fact]
    public void ProcessorNames_ComeFromTheConfigFile()
    {
        Config("clccs.ini", "Processors=Alpha,Beta\n");
        Assert.Contains("0 : processor name Alpha\n1 : processor name Beta\n2 : processor name \n", Run("pn"));
    }

    [Fact]
    public void TestModeFlags_ComeFromTheConfigFile()
    {
        Config("clccs.ini", "TestMode=1\nTestAccount=0\n");
        Assert.Contains("TestMode is true \nTestAccount is false", Run("is"));
    }

    [Fact]
    public void LoyaltyCard_RedemptionAndIssuance()
    {
        Assert.Matches(@"OK: \d{6}\nID: 1\nAmount: 100", Run("lr"));
        Assert.Contains("ID: 2\nAmount: 60", Run("li"));
    }

    [Fact]
    public void Dialogs_ActivateAdjustInquireAndIniField()
    {
        Assert.Contains("Activate successfully!", Run("u6", "7018525757980002170", "1226", ""));
        Assert.Contains("AdjustBalance successfully!", Run("u8", "7018525757980002170", "500"));
        // Activations and adjustments both add to the balance, so 10500 less the 500 adjustment
        // leaves 10000 from the activation.
        Assert.Contains("BalanceAmount = 10500", Run("ua", "7018525757980002170"));
        Config("CLCUI.ini", "Auth=1\n");
        Assert.Contains("Auth== YES", Run("ui", "Auth"));
    }

    [Fact]
    public void CardFailingLuhn_IsRefused()
    {
        string output = Run("u1", "4111111111111112", "1225", "", "");
        Assert.Contains("Declined: Invalid card number 4111111111111112\nAuth failed!", output);
        // Only approved transactions are journaled, so the refused auth leaves the batch without
        // card types.
        Assert.Contains("Batch CardType Count:0", Run("bt"));
    }

    [Fact]
    public void UnknownTag_FailsSaleAndDelete()
    {
        Assert.Contains("Failed: No stored card with tag nope", Run("s2", "nope"));
        Assert.Contains("Delete Card failed", Run("sd", "nope"));
    }

    [Fact]
    public void MissingTransactionId_IsNotFound()
    {
        Run("ca");
        Assert.Contains("Can not find transaction!", Run("tl", "1", "2"));
        // Changing either argument away from the "1", "1" that loads this auth finds nothing.
        Assert.Contains("Can not find transaction!", Run("tl", "2", "1"));
        Assert.Contains("transID:0", Run("ft", "1", "1234"));
    }

    [Fact]
    public void NewBatch_MovesTotalsToPreviousBatch()
    {
        Run("cm");
        // The Batch line starts a new batch, so the earlier transaction moves to the previous
        // batch and the next one lands in the current batch.
        Run("bn");
        Run("c1");
        Assert.Contains("1 : Batch Total 0.00\n4 : Batch Total 1.00", Run("bc"));
        Assert.Contains("1 : Batch Total 1.00\n4 : Batch Total 0.00", Run("bp"));
        Assert.Contains("Approval code", Run("tl", "2", "1"));
    }

    [Fact]
    public void OfflineAuth_IsSentWhenProcessorIsBack()
    {
        offline = true;
        Run("ca");
        // While offline the processor approves only auths, so the gift sale is refused.
        Assert.Contains("Failed:Processor offline", Run("gs"));
        Assert.Contains("Rush approval status0:Processor offline", Run("ra"));
        offline = false;
        string sent = Run("ra");
        Assert.Matches(@"Rush Approval status0:OK\d{6}", sent);
        Assert.Contains("Approval code: " + Regex.Match(sent, @"OK(\d{6})").Groups[1].Value, Run("tl", "1", "1"));
        // Once the stored auth is sent, nothing is left to send and no status line is printed.
        Assert.DoesNotContain("Rush", Run("ra"));
    }
}
