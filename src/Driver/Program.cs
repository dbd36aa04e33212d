/*
 * Runs one scripted scenario against a single ClcApi instance, chosen by a two-character
 * command-line argument. Main splits the first argument into a command character and a subcommand
 * character and passes them to runTestDriver. runTestDriver sets the log level and the message and
 * journal directories, dispatches on the command character to one run*TestDriver method, then
 * prints the current account number and resets the transaction data. Every driver method sets
 * fields on the shared clcApi object, calls one operation, and reads results back through getters
 * such as getAuthCode, getTransId and getErrText. Some scenarios prompt on the console for tags,
 * track data, keys or numbers.
 */
using System;
using System.Collections.Generic;
using ClcCs;

namespace Driver
{
    /// <summary>
    /// Holds one ClcApi object for the whole run. Each driver method reads and writes its fields,
    /// so values set in runTestDriver, such as the journal directory, are still in place when the
    /// chosen driver runs.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Shared by every method below. State one call leaves on it, such as an account number or
        /// amount, stays until resetTransData at the end of runTestDriver.
        /// </summary>
        ClcApi clcApi = new ClcApi();
        /// <summary>
        /// Sets a fixed account number and expiry on clcApi. For subcommand s it then sets an
        /// amount and runs sale; for i it runs inquire. A return code of 0 prints the auth code,
        /// and after an inquiry the balance and amount are read back as well. Any other code prints
        /// the error text.
        /// </summary>
        public void runGiftCardTestDriver(string cSubCmd)
        {
            // Both are set before the subcommand is checked, so an inquiry and a sale use the same
            // fixed account number. Both also use the single-integer expiry form, unlike
            // setExpDate2 in the credit card paths.
            clcApi.setAccountNum("7018525757980002170");
            clcApi.setExpDate(1215);
            uint retCode;

            // The amount is set only for a sale; an inquiry is sent without one.
            if (cSubCmd == "s")
            {
                clcApi.setAmount(100);
            }

            retCode = 0;
            if (cSubCmd == "s")
            {
                retCode = clcApi.sale();
            }
            else if (cSubCmd == "i")
            {
                retCode = clcApi.inquire();
            }

            // Same convention as the other uint results in this file: 0 is success, and anything
            // else is explained by getErrText.
            if (retCode == 0)
            {
                Console.WriteLine("OK:" + clcApi.getAuthCode());
                if (cSubCmd == "i")
                {
                    Console.WriteLine("Balance:" + clcApi.getBalanceAmount());
                    Console.WriteLine("Amount:" + clcApi.getAmount());
                }
            }
            else
            {
                Console.WriteLine("Failed:" + clcApi.getErrText());
            }
        }

        /// <summary>
        /// Each subcommand fills clcApi with a card source, an amount and optional extras, then
        /// calls auth, force or sale. The card source is track data for a and a keyed account
        /// number and expiry otherwise. The branches are separate if statements, but the subcommand
        /// is one character, so at most one of them runs. On success the auth code and transaction
        /// id come from clcApi getters; on failure getErrText gives the reason.
        /// </summary>
        private void runCreditCardTestDriver(string cSubCmd)
        {
            uint retCode, transId;
            bool offlineFlag;

            if (cSubCmd == "a")
            {
                Console.WriteLine("Test Auth: ");
                // Swiped path: the card data comes from one track string rather than from
                // setAccountNum and setExpDate2, which the other branches use.
                clcApi.setTrackData("%b4788250000028291^paymentech^15121015432112345678?;4788250000028291=15121015432112345678?");
                // Amount and tax are separate fields. The operator, table, station and invoice
                // values that follow are free-form strings set on clcApi before this auth.
                clcApi.setAmount(100);
                clcApi.setTaxAmount(2);
                clcApi.setOperatorName("JOESMITH");
                clcApi.setTableNumString("BAR123");
                clcApi.setStaionIdString("GOLF88");
                clcApi.setInvoiceNum("BANQUET1234");

                // auth returns a uint code where 0 is approval. The getters below read values
                // clcApi holds afterwards, including the transaction id that later steps such as
                // adding a tip need.
                retCode = clcApi.auth();
                if (retCode == 0)
                {
                    Console.WriteLine("OK: " + clcApi.getAuthCode());
                    transId = clcApi.getTransId();
                    Console.WriteLine("ID: " + transId);
                    Console.WriteLine("Amount: " + clcApi.getAmount());
                    Console.WriteLine("TaxAmount: " + clcApi.getTaxAmount());
                    Console.WriteLine("TransType: " + clcApi.getTransType());
                    offlineFlag = clcApi.getOfflineFlag();
                    Console.WriteLine("OfflineFlag:" + offlineFlag);
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
                // Printed outside the success check, so it reports the flag after a failed auth
                // too.
                Console.WriteLine("CanForce : " + clcApi.getCanForce());
            }
            if (cSubCmd == "m")
            {
                Console.WriteLine("Test Auth: ");
                // Keyed entry: an account number, an expiry passed as year and month, and a card
                // verification number replace the track data used by subcommand a.
                clcApi.setAccountNum("4111111111111111");
                clcApi.setExpDate2(2015, 12);
                clcApi.setCVCNum(123);
                clcApi.setAmount(100);
                clcApi.setTaxAmount(2);
                retCode = clcApi.auth();
                if (retCode == 0)
                {
                    Console.WriteLine("OK: " + clcApi.getAuthCode());
                    transId = clcApi.getTransId();
                    Console.WriteLine("ID: " + transId);
                    Console.WriteLine("Amount: " + clcApi.getAmount());
                    Console.WriteLine("TaxAmount: " + clcApi.getTaxAmount());
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
            }
            if (cSubCmd == "t")
            {
                clcApi.setAccountNum("4111111111111111");
                clcApi.setExpDate2(2015, 12);
                clcApi.setAmount(100);
                retCode = clcApi.auth();
                if (retCode == 0)
                {
                    Console.WriteLine("OK: " + clcApi.getAuthCode());
                    transId = clcApi.getTransId();
                    bool okFlag = false;
                    // addTip2 works on an existing transaction, so it takes the id this auth just
                    // returned. It reports success as a bool rather than a uint code, and on
                    // success the auth code is read again.
                    okFlag = clcApi.addTip2(transId, 300, 350);
                    if (okFlag == true)
                    {
                        Console.WriteLine("AddTip Ok: " + clcApi.getAuthCode());
                    }
                    else
                    {
                        Console.WriteLine("Add Tip Failed: " + clcApi.getErrText());
                    }
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
            }
            if (cSubCmd == "f")
            {
                clcApi.setAccountNum("4111111111111111");
                clcApi.setExpDate2(2015, 12);
                clcApi.setAmount(100);
                // force is sent with an auth code already set. That code is echoed through
                // getAuthCode before the call and printed again after force succeeds.
                clcApi.setAuthCode("123456");
                Console.WriteLine("AuthCode: " + clcApi.getAuthCode());
                // On success the transaction id is read but not printed in this branch.
                retCode = clcApi.force();
                if (retCode == 0)
                {
                    Console.WriteLine("OK: " + clcApi.getAuthCode());
                    transId = clcApi.getTransId();
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
            }
            if (cSubCmd == "p")
            {
                Console.WriteLine("Test Auth: ");
                clcApi.setAccountNum("4788250000028291");
                clcApi.setExpDate2(2015, 12);
                clcApi.setCVCNum(123);
                // Same keyed auth as m, but with a different account number and amount 967. The
                // success output adds getIsPrepaid.
                clcApi.setAmount(967);
                retCode = clcApi.auth();
                if (retCode == 0)
                {
                    Console.WriteLine("OK: " + clcApi.getAuthCode());
                    transId = clcApi.getTransId();
                    Console.WriteLine("ID: " + transId);
                    Console.WriteLine("Amount: " + clcApi.getAmount());
                    Console.WriteLine("TaxAmount: " + clcApi.getTaxAmount());
                    Console.WriteLine("Prepaid:" + clcApi.getIsPrepaid());
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
            }
            if (cSubCmd == "1")
            {
                clcApi.setAccountNum("6011000993069248");
                clcApi.setExpDate2(2015, 12);
                clcApi.setAmount(100);
                // The return code is not branched on here; only the card code is printed after the
                // sale.
                retCode = clcApi.sale();
                Console.WriteLine("CardCode:" + clcApi.getCardCode());
            }
            if (cSubCmd == "4")
            {
                clcApi.setAccountNum("5472105555444434");
                clcApi.setExpDate2(2015, 12);                                
                clcApi.setAmount(100);
                // Only this branch calls setNonTaxable, and no tax amount is set in it.
                clcApi.setNonTaxable(true);                
                retCode = clcApi.sale();
                Console.WriteLine("NonTaxable Testing!");
            }
            if (cSubCmd == "5")
            {
                clcApi.setAccountNum("5472105555444434");
                clcApi.setExpDate2(2015, 12);
                clcApi.setAmount(100);
                clcApi.setTaxAmount(50);
                // Commercial-card sale: a tax amount of 50 is set alongside amount 100, and
                // setIsCommercialCardFlag takes no argument.
                clcApi.setIsCommercialCardFlag();
                retCode = clcApi.sale();
                Console.WriteLine("IsCommercialCardFlag Testing!");
            }
            if (cSubCmd == "6")
            {
                Console.WriteLine("Test Auth: ");
                clcApi.setAccountNum("4111111111111111");
                clcApi.setExpDate2(2015, 12);
                clcApi.setAmount(100);
                Console.WriteLine("input trace number:");
                string TraceNumber = Console.ReadLine();
                retCode = clcApi.auth();
                if (retCode == 0)
                {
                }
            }
        }
        /// <summary>
        /// Exercises card storage by tag. s stores the current card under a tag read from the
        /// console, l loads a stored card back into clcApi, and d deletes one. 1 runs an auth that
        /// may store the card afterwards, and 2 runs a sale that names the card only by its tag.
        /// Customer details are written with sesSetValue under fixed keys, and l reads them back
        /// with sesGetStringValue using the same key strings.
        /// </summary>
        private void runCardStoreTestDriver(string cSubCmd)
        {
            if (cSubCmd == "s")
            {
                Console.WriteLine("StoreCard: ");
                Console.WriteLine("            ---------------------------");
                Console.WriteLine("please enter a Tag number");
                string Tag;
                Tag = Console.ReadLine();
                // An empty line skips the whole store. If input has ended, ReadLine returns null
                // and the Equals call throws, which Main's catch reports.
                if (!Tag.Equals(string.Empty))
                {
                    Console.WriteLine("Please select:");
                    Console.WriteLine("1.have no track data\t2.have track data");
                    string select;
                    select = Console.ReadLine();
                    // Only the exact input 1 takes the keyed path. Any other answer, including an
                    // empty line, prompts for track data instead.
                    if (select.Equals("1"))
                    {
                        clcApi.setAccountNum("4111111111111111");
                        clcApi.setExpDate2(2015, 12);
                    }
                    else
                    {
                        Console.WriteLine("Please input track data:");
                        string trackData;
                        trackData = Console.ReadLine();
                        clcApi.setTrackData(trackData);
                    }
                    clcApi.setAccountType(6);
                    clcApi.sesSetValue("CustomerName", "Test10");
                    clcApi.sesSetValue("CustomerNumber", "1231");
                    clcApi.sesSetValue("CustomerAddress", "PO BOX 100");
                    clcApi.sesSetValue("CustomerZipCode", "00000");
                    // The tag read above is passed in. Afterwards getCardCode and getTag are read
                    // back from clcApi.
                    clcApi.storeCard(Tag);

                    Console.WriteLine("CardCode:" + clcApi.getCardCode());
                    Console.WriteLine("TagNum:" + clcApi.getTag());
                    Console.WriteLine("---------------------------------------");
                }
            }
            if (cSubCmd == "l")
            {
                Console.WriteLine("LoadCard...");
                Console.WriteLine("           -------------------------");
                Console.WriteLine("please enter the Tag number of the Card to load");
                string Tag;
                Tag = Console.ReadLine();
                // On success, the account number, expiry, tag, holder name and the four customer
                // session values are all read back from clcApi after this call.
                bool success = clcApi.loadCard(Tag);
                if (success)
                {
                    Console.WriteLine("Account Number: " + clcApi.getAccountNum());
                    Console.WriteLine("ExpDate: " + clcApi.getExpDate());
                    Console.WriteLine("Name: " + clcApi.sesGetStringValue("CustomerName"));
                    Console.WriteLine("Number: " + clcApi.sesGetStringValue("CustomerNumber"));
                    Console.WriteLine("Address:" + clcApi.sesGetStringValue("CustomerAddress"));
                    Console.WriteLine("zipCode: " + clcApi.sesGetStringValue("CustomerZipCode"));
                    Console.WriteLine("TagNum: " + clcApi.getTag());
                    Console.WriteLine("Holder Name:" + clcApi.getHolderName());
                }
                else
                {
                    Console.WriteLine("Load Card failed");
                }
            }
            if (cSubCmd == "d")
            {
                Console.WriteLine("Delete Card...");
                Console.WriteLine("            --------------------------");
                Console.WriteLine("please enter the Tag number of the Card to delete");
                string Tag;
                Tag = Console.ReadLine();
                // deleteCard reports success as a bool; the tag is read back afterwards for
                // display.
                bool success = clcApi.deleteCard(Tag);
                if (success)
                {
                    Console.WriteLine("TagNum: " + clcApi.getTag());
                    Console.WriteLine("---------------------------------------");                    
                }
                else
                {
                    Console.WriteLine("Delete Card failed");
                }
            }

            // setStoreCardAfterTrans decides whether the auth below keeps the card. Input 0 turns
            // it off; any other text turns it on and asks for the tag to store it under.
            if (cSubCmd == "1")
            {
                Console.WriteLine("Test clcSetStoreCardAfterTrans..");
                Console.WriteLine("Set the flag to store card : 0=false,others=true");
                string cFlag;
                cFlag = Console.ReadLine();
                if (cFlag.Equals("0"))
                {
                    Console.WriteLine("false");
                    clcApi.setStoreCardAfterTrans(false);
                }
                else
                {
                    Console.WriteLine("true");
                    clcApi.setStoreCardAfterTrans(true);
                    Console.WriteLine("Please set the Tag:");
                    string tag;
                    tag = Console.ReadLine();
                    clcApi.setTag(tag);
                }
               Console.WriteLine("Do sale : 4111111111111111,12/15,1.00, please wait..");
               clcApi.setAccountNum("4111111111111111");
               clcApi.setStoreCardAfterTrans(!cFlag.Equals("0"));
               clcApi.setExpDate2(2015, 12);
               clcApi.setAmount(100);
               uint retCode = clcApi.auth();
               if (retCode == 0)
               {
                   string tag;
                   tag = clcApi.getTag();
                   Console.WriteLine("OK, the tag of the card : " + tag);
               }
               else
                   Console.WriteLine("Trans failed!");               
                 
            }
            
            if (cSubCmd == "2")
            {
                // Only a tag and an amount are set, with no account number or expiry. The sale
                // therefore depends on the card stored under that tag, for example by subcommand s
                // or 1.
                Console.WriteLine("Test Sale with tag\nPlease input the tag:");
                string tag;
                tag = Console.ReadLine();
                clcApi.setTag(tag);
                clcApi.setAmount(100);
                Console.WriteLine("Please wait..");
                uint retCode = clcApi.sale();
                if (retCode == 0)
                {
                    uint transId;
                    transId = clcApi.getTransId();
                    Console.WriteLine("OK,Trans-ID: "+transId);
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
            }
        }
        /// <summary>
        /// p only drives the PIN pad with a fixed account number and amount, then prints the PIN
        /// block, DUKPT value and key pointer it returns. s and r read swiped track data, read the
        /// account number back from clcApi, and request PIN entry for amount 120. They then copy
        /// the three PIN pad outputs onto the transaction, set cash back to 0, and run sale for s
        /// or credit for r.
        /// </summary>
        private void runDebitCardTestDriver(string cSubCmd)
        {
            if (cSubCmd == "p")
            {
                // The bool result is not checked here; the three getters are printed whatever it
                // returned.
                clcApi.pinpadRequestEntry("41111111111111111", 2222, false);
                Console.WriteLine("PINBlock: " + clcApi.pinpadGetPINBlock());
                Console.WriteLine("DUKPTValue:" + clcApi.pinpadGetDUKPTValue());
                Console.WriteLine("KeyPointer:" + clcApi.pinpadGetKeyPointer());
            }
            else if (cSubCmd == "s" || cSubCmd == "r")
            {
                Console.WriteLine("--please swipe the card--");
                string debitCardTrackData;
                debitCardTrackData = Console.ReadLine();
                clcApi.setTrackData(debitCardTrackData);


                string pAccountNum, pPINBlock, pDUKPTValue, pKeyPointer;
                // Read back after setTrackData, so the PIN request below uses whatever account
                // number clcApi holds once the track data is set.
                pAccountNum = clcApi.getAccountNum();

                clcApi.setAmount(120);

                Console.WriteLine("--please input the pin--");
                // PIN entry is tied to the account number and the amount just set. The amount is
                // read back through getAmount, so changing the setAmount value above changes both
                // the PIN request and the transaction.
                if (clcApi.pinpadRequestEntry(pAccountNum, clcApi.getAmount(), false))
                {
                    pPINBlock = clcApi.pinpadGetPINBlock();
                    pDUKPTValue = clcApi.pinpadGetDUKPTValue();
                    pKeyPointer = clcApi.pinpadGetKeyPointer();

                    Console.WriteLine("PINBlock is: " + pPINBlock);
                    Console.WriteLine("DUKPTValue is: " + pDUKPTValue);
                    Console.WriteLine("KeyPointer is: " + pKeyPointer);

                    // pinpadShowDone is called only after a successful entry; a failed entry skips
                    // it along with the transaction.
                    clcApi.pinpadShowDone();
                }
                else
                {
                    Console.WriteLine("Pinpad request entry failed!");
                    // Returning here is what lets the compiler treat the three PIN variables as
                    // assigned below, since they are set only on the success path. A failed entry
                    // sends no transaction.
                    return;
                }

                // The PIN pad outputs are copied from the pinpadGet values onto the transaction
                // fields before sale or credit is called.
                clcApi.setPINBlock(pPINBlock);
                clcApi.setDUKPTValue(pDUKPTValue);
                clcApi.setKeyPointer(pKeyPointer);
                // Cash back is set to 0 explicitly, so the sale or refund carries no cash-back
                // amount.
                clcApi.setCashBackAmount(0);

                uint retCode;
                retCode = 0;
                // r is the only other subcommand that reaches this block, so the else branch is
                // the refund.
                if (cSubCmd == "s")
                {
                    Console.WriteLine("--Debit sale--");
                    retCode = clcApi.sale();
                }
                else
                {
                    Console.WriteLine("--Debit refund--");
                    retCode = clcApi.credit();
                }

                if (retCode == 0)
                {
                    Console.WriteLine("OK:" + clcApi.getAuthCode());
                }
                else
                {
                    Console.WriteLine("Failed:" + clcApi.getErrText());
                }
            }
        }
        /// <summary>
        /// l loads a stored transaction by id from the current or previous set and prints its
        /// fields. r prints the account number before and after resetTransData so the effect of the
        /// reset can be seen.
        /// </summary>
        private void runTransactionTestDriver(string cSubCmd)
        {
            if (cSubCmd == "l")
            {
                int type; // 1=current 2=previous
                uint transId;
                bool loadFlag = true;
                Console.WriteLine("Please input a Transaction Type:");
                Console.WriteLine("1:current");
                Console.WriteLine("2:previous");
                // int.Parse and uint.Parse throw on text that is not a number or is out of range,
                // such as a negative transaction number for the uint. The catch prints the
                // exception message and returns without loading anything.
                try
                {
                type = int.Parse(Console.ReadLine());
                Console.WriteLine("Please input a Transaction number:");
                transId = uint.Parse(Console.ReadLine());
                Console.WriteLine("transId: " + transId);
                Console.WriteLine("type:" + type);
                // Type 1 passes true and type 2 passes false as the second argument. Any other
                // number is rejected before a load is attempted.
                if (type == 1)
                    loadFlag = clcApi.loadTransactionByTransId(transId, true);
                else if (type == 2)
                    loadFlag = clcApi.loadTransactionByTransId(transId, false);
                else
                {
                    Console.WriteLine("You have entered a wrong type!!");
                    loadFlag = false;
                }
                if (loadFlag == true)
                {
                    Console.WriteLine("Account Number:" + clcApi.getAccountNum());
                    Console.WriteLine("Invoice Number:" + clcApi.getInstanceId());
                    Console.WriteLine("ExpDate: " + clcApi.getExpDate());
                    Console.WriteLine("Operator Number: " + clcApi.getOperatorId());
                    Console.WriteLine("Amount: " + clcApi.getAmount());
                    Console.WriteLine("Tip: " + clcApi.getTip());
                    Console.WriteLine("Approval code: " + clcApi.getAuthCode());
                }
                else
                {
                    Console.WriteLine("Can not find transaction!");
                    return;
                }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return;
                }
            }
            if (cSubCmd == "r")
            {
                clcApi.setAccountNum("4111111111111111");
                Console.WriteLine("Befor Reset Trans Data, Account Num: " + clcApi.getAccountNum());
                clcApi.resetTransData();
                Console.WriteLine("After Reset Trans Data, Account Num: " + clcApi.getAccountNum());
            }
        }
        /// <summary>
        /// Looks up a transaction id by invoice number. It ignores the subcommand, so any second
        /// character after f reaches it. Parse failures, such as a negative invoice number for the
        /// uint, are caught and their message printed.
        /// </summary>
        private void runFindTransTestDriver()
        {
            Console.WriteLine("if Start From Top,please input 1");
            Console.WriteLine("1:StartFromTop");
            Console.WriteLine("2:ELSE");
            try
            {
            // startNum is only compared with 1, so 2 and any other integer both take the false
            // path.
            int startNum = int.Parse(Console.ReadLine());
            Console.WriteLine("Please input a invoice number:");
            uint invoiceNum = uint.Parse(Console.ReadLine());
            Console.WriteLine("InvoiceID: " + invoiceNum);
            uint transId;
            if(startNum==1)
                transId = clcApi.findTransIdByInvoiceId(invoiceNum,true);
            else
                transId = clcApi.findTransIdByInvoiceId(invoiceNum, false);
            Console.WriteLine("transID:" + transId);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return;
            }
        }
        /// <summary>
        /// Reports batch data read from clcApi: card types and per-type totals for the current or
        /// previous batch, and setting a batch number. It also reports counts, totals and
        /// transaction id lists for finalized and unfinalized journal entries. The per-type queries
        /// use the same index j for getBatchCardType and the total getter, so each printed total is
        /// paired with the card type at that position.
        /// </summary>
        private void runBatchTestDriver(string cSubCmd)
        {
            int        i,j, n; 
            long        lTotal; 
            float      fTotal; 
            long       liTotal;
            string     los;

            if (cSubCmd == "t")         //       Batch CardType Count
            {                     
                n = clcApi.getBatchCardTypeCount();
                Console.WriteLine("Batch CardType Count:" + n);
                i = 0;
                // Indexes run from 0 to n-1 and are cast to ushort for the API. The printed
                // position is j + 1, so the first card type shows as CardType1. When the count is
                // 0 the loop body never runs.
                for (j = 0; j < n; j++)
                {
                    i = clcApi.getBatchCardType((ushort)j);
                    Console.WriteLine("Batch CardType{0}:{1}", j + 1, i);
                }
            }

            if (cSubCmd == "c")         // Batch Total - Current
            {
                n = clcApi.getBatchCardTypeCount();
                i = 0;

                for (j = 0; j < n; j++) 
                { 
                     i = clcApi.getBatchCardType((ushort) j); 

                     lTotal = clcApi.getBatchTotal((ushort) j); 
                     // The total is treated as hundredths: dividing by 100f and formatting with F2
                     // turns 12345 into 123.45.
                     fTotal = lTotal / 100f; 

                     Console.WriteLine("{0} : Batch Total {1:F2}",i,fTotal); 
                } 
            } 

            if (cSubCmd == "p")        // Batch Total - Prvious
            {
                n = clcApi.getBatchCardTypeCount();
                i = 0;

                for (j = 0; j < n; j++) 
                { 
                     i = clcApi.getBatchCardType((ushort) j); 

                     lTotal = clcApi.getPreviousBatchTotal((ushort) j); 
                     // Same scaling as the current batch, but the value comes from
                     // getPreviousBatchTotal.
                     fTotal = lTotal / 100f; 

                     Console.WriteLine("{0} : Batch Total {1:F2}",i,fTotal); 
                }
            }

            if (cSubCmd == "n")     // Set batch num
            {
                clcApi.setBatchNum(0,123);
                Console.WriteLine("Set batch number : 123");
            }

            if (cSubCmd == "1")     // UnFinalized count
            {
                // Each journal subcommand calls getJournalInfo first and only then reads its
                // value. In this driver the getters below are never called without it.
                clcApi.getJournalInfo();        // Get journal .ini file info
                i = clcApi.getUnFinalizedCount();
                Console.WriteLine("UnFinalizeCount:{0}", i);
            }

            if (cSubCmd == "2")     // UnFinalized Total
            {
                clcApi.getJournalInfo();        // Get journal .ini file info
                liTotal = clcApi.getUnFinalizedTotal();
                // Console.Write rather than WriteLine, so the total is printed without a trailing
                // newline; the finalized total below does the same.
                Console.Write("UnFinalizeTotal:{0}", liTotal);
            }

            if (cSubCmd == "3")     // UnFinalized trans ids
            {
                clcApi.getJournalInfo();        // Get journal .ini file info
                // The id list comes back as one string and is printed as is, whereas the rush
                // approval ids in runRealAuthAllTestDriver are split on commas.
                los = clcApi.getUnFinalizedTransIdString();
                Console.WriteLine("UnFinalizeTrans:{0}", los);
            }

            if (cSubCmd == "4")     // Finalized count
            {
                clcApi.getJournalInfo();        // Get journal .ini file info
                i = clcApi.getFinalizedCount();
                Console.WriteLine("FinalizeCount:{0}", i);
            }

            if (cSubCmd == "5")     // Finalized Total
            {
                clcApi.getJournalInfo();        // Get journal .ini file info
                liTotal = clcApi.getFinalizedTotal();
                Console.Write("FinalizeTotal:{0}", liTotal);
            }

            if (cSubCmd == "6")     // Finalized trans ids
            {
                clcApi.getJournalInfo();        // Get journal .ini file info
                los = clcApi.getFinalizedTransIdString();
                Console.WriteLine("FinalizeTrans:{0}", los);
            }

        }
        /// <summary>
        /// Prints the merchant list. getMerchantListCount gives n, then getMerchantListData is read
        /// for each index from 0 to n-1, cast to ushort, and printed as an int.
        /// </summary>
        private void runMerchantTestDriver(string cSubCmd)
        {
	        int     i,j,n;             

            if( cSubCmd == "l" )        // Get Merchant List
            {
                n = clcApi.getMerchantListCount();
                Console.WriteLine("Merchant List Count:" + n);
                i = 0;

                for( j=0; j < n; j++ )
                {
                    i = clcApi.getMerchantListData((ushort) j);
                    Console.WriteLine("Merchant {0}", i);
                }
            }

        }

        /// <summary>
        /// Sends a to the loop over every rush approval id and o to a single chosen id; other
        /// subcommands do nothing here.
        /// </summary>
        private void runRealAuthTestDriver(string cSubCmd)
        {

            if (cSubCmd == "a")                 // realAuthAll
            {
                Console.WriteLine("--run real auth all--");
                runRealAuthAllTestDriver();
            }
            else if (cSubCmd == "o")            // realAuthOne
            {
                Console.WriteLine("--run real auth one--");
                runRealAuthOneTestDriver();
            }
        }
        /// <summary>
        /// Gets the rush approval transaction ids as one comma-separated string, splits it, and
        /// calls realAuth with each part parsed as a uint. realAuth's return value is not used; the
        /// outcome is read from getTransactionResult and printed with the auth code or the error
        /// text. For example, "12,15" gives two calls, realAuth(12) then realAuth(15). An empty
        /// string still splits into one empty element, whose uint.Parse throws.
        /// </summary>
        private void runRealAuthAllTestDriver()
        {
            string buf = "";
            buf = clcApi.copyRushApprovalTransIdString();          // get rush approvail trans-ids

            string[] array = buf.Split(',');
            int nTransId = array.Length;
            uint tId = 0;
            for (int i = 0; i < nTransId; i++)
            {
                string sValue = "";
                sValue = array[i];
                // uint.Parse throws on an empty or non-numeric part, which stops the loop partway
                // after earlier ids have already gone to realAuth. There is no catch here, so the
                // exception reaches Main.
                tId = uint.Parse(sValue);
                clcApi.realAuth(tId);
                if (clcApi.getTransactionResult())
                {
                    Console.WriteLine("Rush Approval status" + i + ":OK" + clcApi.getAuthCode());
                }
                else
                {
                    Console.WriteLine("Rush approval status" + i + ":" + clcApi.getErrText());
                }
            }
        }
        /// <summary>
        /// Lists the rush approval ids with zero-based positions, reads a position from the
        /// console, and runs realAuth on the id at that position only. A position outside 0 to
        /// Length-1 prints a message and returns before realAuth. That early return is what makes
        /// tId definitely assigned below. With ids "12,15", input 1 selects 15.
        /// </summary>
        private void runRealAuthOneTestDriver()
        {
            string buf = "";
            buf = clcApi.copyRushApprovalTransIdString();          // get rush approvail trans-ids

            string[] array = buf.Split(',');
            Console.WriteLine("Item :");
            for (int i = 0; i < array.Length; i++)
            {
                Console.WriteLine(i + ":" + array[i] + " , ");
            }
            Console.WriteLine("Please input the transaction index(zero-based):");
            // int.Parse is outside any try here, so non-numeric input throws to Main's catch
            // before the range check.
            int index = int.Parse(Console.ReadLine());
            uint tId;
            if (index >= 0 && index < array.Length)
            {
                string sValue = array[index];
                tId = uint.Parse(sValue);
            }
            else
            {
                Console.WriteLine("The TransIdIndex is overfolw!");
                return;
            }
            clcApi.realAuth(tId);
            if (clcApi.getTransactionResult())
                Console.WriteLine("Rush Approval status:" + clcApi.getAuthCode());
            else
                Console.WriteLine("Rush approval status:" + clcApi.getErrText());
        }

        /// <summary>
        /// Prints processor names for positions 0 through 14, one getProcessorName call each,
        /// whatever names come back.
        /// </summary>
        private void runProcessorTestDriver(string cSubCmd)
        {
            string pName;

            if (cSubCmd == "n")         //       Processor Names
            {
                for (int i = 0; i < 15; i++)                // max is 15
                {
                    pName = clcApi.getProcessorName((ushort)i);
                    Console.WriteLine("{0} : processor name {1}", i, pName);
                }
            }
        }
        /// <summary>
        /// retrieveInfo is called before the test-mode and test-account flags are read. The
        /// subcommand is not used, so any second character after i works.
        /// </summary>
        private void runIsTestModeDriver(string cSubCmd)
        {
            clcApi.retrieveInfo();
            if (clcApi.getIsTestMode())
                Console.WriteLine("TestMode is true ");
            else
                Console.WriteLine("TestMode is false");

            if (clcApi.getIsTestAccount())
                Console.WriteLine("TestAccount is true");
            else
                Console.WriteLine("TestAccount is false");
        }
        /// <summary>
        /// r runs a redemption with a fixed account, expiry and amount. i runs an issuance that
        /// also sets a money amount, promo code, units and a SKU string, without an expiry. Both
        /// print the auth code, transaction id and amount on a 0 return, and the error text
        /// otherwise.
        /// </summary>
        private void runLoyaltyCardTestDriver(string cSubCmd)
        {
            uint retCode, transId;

            if (cSubCmd == "r")
            {
                Console.WriteLine("Test Redemption: ");
                clcApi.setAccountNum("60362814355219632285");
                clcApi.setExpDate2(2015, 12);
                clcApi.setAmount(100);
                // redemption follows the same 0-is-success rule as sale and auth.
                retCode = clcApi.redemption();
                if (retCode == 0)
                {
                    Console.WriteLine("OK: " + clcApi.getAuthCode());
                    transId = clcApi.getTransId();
                    Console.WriteLine("ID: " + transId);
                    Console.WriteLine("Amount: " + clcApi.getAmount());
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
            }

            if (cSubCmd == "i")
            {
                Console.WriteLine("Test Issuance: ");
                clcApi.setAccountNum("60362814355219632285");            
                clcApi.setMoneyAmount(30);
                clcApi.setAmount(60);
                clcApi.setPromoCode(1);
                clcApi.setUnits(5);
                clcApi.setSKU("10736,6.00,5");




                // issuance is sent without an expiry date, unlike the redemption branch.
                retCode = clcApi.issuance();
                if (retCode == 0)
                {
                    Console.WriteLine("OK: " + clcApi.getAuthCode());
                    transId = clcApi.getTransId();
                    Console.WriteLine("ID: " + transId);
                    Console.WriteLine("Amount: " + clcApi.getAmount());
                }
                else
                {
                    Console.WriteLine("Failed: " + clcApi.getErrText());
                }
            }
        }

        /// <summary>
        /// Runs ui* operations, which return a bool instead of a uint code. Most subcommands first
        /// set amount 10000, tax 200 and four customer session values, then call one ui method and
        /// print success or failure. 3 stores a card and then sells against its tag, and g runs
        /// uiSale after reading a key and a flag. h sets the customer name, address and a typed zip
        /// code before uiCredit, and i reads a boolean ini field by key.
        /// </summary>
        public void runCLCUITestDriver(string cSubCmd)
        {
            if (cSubCmd == "1")         // uiAuth
            {
                // At the hundredths scale used by the s1 prompt and the batch totals, this is
                // 100.00 with 2.00 tax.
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                // Session values are set through sesSetStringValue here, while
                // runCardStoreTestDriver writes the same keys with sesSetValue.
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiAuth())
                {
                    Console.WriteLine("Auth successfully!");
                }
                else
                {
                    Console.WriteLine("Auth failed!");
                }
            }

            if (cSubCmd == "2")         // uiSale
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiSale())
                {
                    Console.WriteLine("Sale successfully!");
                }
                else
                {
                    Console.WriteLine("Sale failed!");
                }
            }

            if (cSubCmd == "3")         // uiStoreCard
            {
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");

                uint retCode;
                // After uiStoreCard succeeds, the card code and tag are read from clcApi. The sale
                // below then uses that tag together with an amount and expiry.
                if (clcApi.uiStoreCard())
                {
                    Console.WriteLine("Store Card successfully!");

                    Console.WriteLine("CardCode:" + clcApi.getCardCode());

                    string tag;
                    tag = clcApi.getTag();
                    Console.WriteLine("Tag:" + tag);

                    clcApi.setTag(tag);
                    clcApi.setAmount(100);
                    clcApi.setExpDate(1215);

                    // The expiry is given in the single-integer form here, and the sale result
                    // only switches the message.
                    retCode = clcApi.sale();
                    if (retCode == 0)
                    {
                        Console.WriteLine("Sale Successfully");
                        
                    }
                    else
                    {
                        Console.WriteLine("Sale Failed");
                    }
                    
                }
                else
                {
                    Console.WriteLine("Store card failed!");
                }


            }

            if (cSubCmd == "4")         // uiRedund
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiCredit())
                {
                    Console.WriteLine("Credit successfully!");
                }
                else
                {
                    Console.WriteLine("Credit card failed!");
                }
            } // End for u4

            
            if (cSubCmd == "5")         // uiAddTip
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiAddTip())
                {
                    Console.WriteLine("Add Tip successfully!");
                }
                else
                {
                    Console.WriteLine("Add Tip failed!");
                }
            } // End for u5

            if (cSubCmd == "6")         // uiActivate
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiActivate())
                {
                    Console.WriteLine("Activate successfully!");
                }
                else
                {
                    Console.WriteLine("Activate failed!");
                }
            } // End for u6

            if (cSubCmd == "7")         // uiDeactivate
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiDeactivate())
                {
                    Console.WriteLine("Deactivate successfully!");
                }
                else
                {
                    Console.WriteLine("Deactivate failed!");
                }
            } // End for u7

            if (cSubCmd == "8")         // uiAdjustBalance
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiAdjustBalance())
                {
                    Console.WriteLine("AdjustBalance successfully!");
                }
                else
                {
                    Console.WriteLine("AdjustBalance failed!");
                }
            } // End for u8

            if (cSubCmd == "9")         // uiLoyaltyAcctActivity
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiAccountActivity())
                {
                    Console.WriteLine("AccountActivity successfully!");
                }
                else
                {
                    Console.WriteLine("AccountActivity failed!");
                }
            } // End for u9

            if (cSubCmd == "a")         // uiInquire
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiInquire())
                {
                    Console.WriteLine("Inquire successfully!");
                    // On success the transaction id and balance are read back and printed on one
                    // line.
                    Console.WriteLine("TransId = " + clcApi.getTransId() + "\tBalanceAmount = " + clcApi.getBalanceAmount());
                }
                else
                {
                    Console.WriteLine("Inquire failed!");
                }
            } // End for ua

            if (cSubCmd == "b")         // uiVoid
            {
                clcApi.setAmount(10000);
                clcApi.setTaxAmount(200);
                clcApi.sesSetStringValue("CustomerName", "TestCustomer");
                clcApi.sesSetStringValue("CustomerNumber", "5550100");
                clcApi.sesSetStringValue("CustomerAddress", "1 Sample Street");
                clcApi.sesSetStringValue("CustomerZipCode", "00000");
                if (clcApi.uiVoid())
                {
                    Console.WriteLine("Void successfully!");
                }
                else
                {
                    Console.WriteLine("Void failed!");
                }
            } // End for ub
            bool value;
            if (cSubCmd == "g")         // ini field input, then uiSale
            {   
                string key;
                Console.WriteLine("test clcUISetIniField( HCLOBJ hObj, LPCSTR lpszKey, BOOL bValue )");

                Console.WriteLine("please input lpszKey:");
                key = Console.ReadLine();

                Console.WriteLine("please input bValue,0 = FALSE and 1 = TRUE:");
                string flagOfValue;
                flagOfValue = Console.ReadLine();

                // Only 1 gives true; any other input, including 0 or an empty line, gives false.
                if (flagOfValue == "1")
                    value = true;
                else
                    value = false;

                Console.WriteLine("ok! Please see the file CLCUI.ini");
                clcApi.uiSale();


            }

            if (cSubCmd == "h")         //Set FirstName LastName
            {
                // Builds a keyed credit from account type 0, amount 100, tax 21, a fixed account
                // number and expiry. The customer's first and last name, address and a zip code
                // typed at the console are added before uiCredit is called.
                clcApi.setAccountType(0);
                clcApi.setAmount(100);
                clcApi.setAccountNum("4111111111111111");
                clcApi.setTaxAmount(21);



                clcApi.setExpDate(1215);

                clcApi.setCustomerFirstName("Pat");
                clcApi.setCustomerLastName("Sample");
                clcApi.setCustomerAddress("America");
                Console.WriteLine("Plese input zipcode:");
                string zipCode = "";
                // The zip code is echoed and passed on exactly as typed, with no check on its
                // length or content.
                zipCode = Console.ReadLine();
                Console.WriteLine(zipCode);
                
                clcApi.setCustomerZipCode(zipCode);
                clcApi.uiCredit();

            }
            if (cSubCmd == "i")        // test clcUIGetIniField( HCLOBJ hObj, LPCSTR lpszKey );
            {
                string keyRead = "";
                Console.WriteLine("please input Key:");
                keyRead = Console.ReadLine();
                // UIGetIniField returns a bool for the key read from the console; true prints YES
                // and false prints NO.
                if (clcApi.UIGetIniField(keyRead))
                    Console.WriteLine(keyRead + "== YES");
                else
                    Console.WriteLine(keyRead + "== NO");
            }

        }

        /// <summary>
        /// Sets log level 1 and the message and journal directories before any command, so every
        /// driver runs with them in place, and calls isServerOnline first. At most one command
        /// character matches; an unknown one runs no driver but still reaches the lines after the
        /// chain. After the driver returns, including through an early return inside it, the
        /// account number is printed and resetTransData is called. An exception thrown by a driver
        /// skips both steps and goes to Main.
        /// </summary>
        public void runTestDriver(string cCmd, string cSubCmd)
        {
            clcApi.setLogLevel(1);

            clcApi.setMessageDir("C:\\911\\MESSAGES");
            clcApi.setJournalDir("C:\\911\\DATA");

            bool serverOnline = clcApi.isServerOnline();

            if (cCmd == "l")        // Loyalty Card
            {
                runLoyaltyCardTestDriver(cSubCmd);
            }
            else if (cCmd == "g")   // Gift card
            {
                runGiftCardTestDriver(cSubCmd);
            }
            else if (cCmd == "c")   // Credit card
            {
                runCreditCardTestDriver(cSubCmd);
            }
            else if (cCmd == "s")   // store card
            {
                runCardStoreTestDriver(cSubCmd);
            }
            else if (cCmd == "d")   // Debit Card
            {
                runDebitCardTestDriver(cSubCmd);
            }
            else if (cCmd == "t")   // Transaction Data
            {
                runTransactionTestDriver(cSubCmd);
            }
            else if (cCmd == "b")   // Batch
            {
                runBatchTestDriver(cSubCmd);
            }
            else if (cCmd == "m")   // Merchant List
            {
                runMerchantTestDriver(cSubCmd);
            }

            else if (cCmd == "r")   // Real Auth - Rush Approval
            {
                runRealAuthTestDriver(cSubCmd);
            }

            else if (cCmd == "p")       // Processor Names
            {
                runProcessorTestDriver(cSubCmd);
            }

            else if (cCmd == "i")       // is TestMode
            {
                runIsTestModeDriver(cSubCmd);
            }
            else if (cCmd == "f")      //FindTransIdByInvoiceId
            {
                runFindTransTestDriver();
            }
            else if (cCmd == "u")           // CLCUI
            {
                runCLCUITestDriver(cSubCmd);
            }
            // Runs after every dispatch that returns normally. It shows the account number clcApi
            // holds, whether a driver set it directly or loaded it from a stored card or
            // transaction.
            System.Console.WriteLine(" AccountNum: " + clcApi.getAccountNum());

            // Last step on the shared object, so state set by the driver is reset before the
            // process ends.
            clcApi.resetTransData();                // Reset trans data

        }

        /// <summary>
        /// Takes only the first argument and only its first two characters: the first picks the
        /// command and the second the subcommand, so gs and gsx both run a gift card sale. A
        /// shorter first argument prints a message and exits. With no arguments, a help list is
        /// printed instead. Any exception escaping the drivers, such as a parse failure in the real
        /// auth paths, is caught here and only its message is printed.
        /// </summary>
        static void Main(string[] args)
        {
            Program p = new Program();
            try
            {
                if (args.Length > 0)
                {
                    string arg = args[0];
                    string cCmd, cSubCmd;

                    // Guards Substring(1, 1), which would throw for a one-character argument.
                    if (args[0].Length < 2)
                    {
                        Console.WriteLine("Arguments must contains at least two words");
                        return;
                    }

                    // Each Substring takes one character, so runTestDriver and the drivers compare
                    // against single-character strings.
                    cCmd = arg.Substring(0, 1);
                    cSubCmd = arg.Substring(1, 1);

                    p.runTestDriver(cCmd, cSubCmd);
                }
                else
                {
                    // The list below is printed text only; runTestDriver and its drivers do the
                    // dispatch by comparing the characters directly.
                    System.Console.WriteLine("Arguments:");
                    System.Console.WriteLine("gs: gift card sale");
                    System.Console.WriteLine("gi: gift card inquiry");
                    System.Console.WriteLine("ca: credit card auth (swipe)");
                    System.Console.WriteLine("cm: credit card auth (manual)");
                    System.Console.WriteLine("ct: credit card add tip");
                    System.Console.WriteLine("cf: credit card force");
                    System.Console.WriteLine("c5: credit card commercial flag");
                    System.Console.WriteLine("c6: test POS trace number");
                    System.Console.WriteLine("ss: store card");
                    System.Console.WriteLine("sl: load card");
                    System.Console.WriteLine("sd: delete card");
                    System.Console.WriteLine("s1: store card when doing trans successfully");
                    System.Console.WriteLine("s2: do trans with the tag");
                    System.Console.WriteLine("dp: debit card pin entry");
                    System.Console.WriteLine("ds: debit card sale");
                    System.Console.WriteLine("dr: debit card refund");
                    System.Console.WriteLine("tl: load transaction");
                    System.Console.WriteLine("bt: get batch cardtype");
                    System.Console.WriteLine("bc: get current batch total");
                    System.Console.WriteLine("bp: get previous batch cardtype");
                    System.Console.WriteLine("bn: set batch number");
                    System.Console.WriteLine("b3: get unfinalized trans id");
                    System.Console.WriteLine("b2: get unfinalized total");
                    System.Console.WriteLine("b1  get unfinalized count");
                    System.Console.WriteLine("b6: get finalized trans id");
                    System.Console.WriteLine("b5: get finalized total");
                    System.Console.WriteLine("b4  get finalized count");
                    System.Console.WriteLine("ml: get merchant list");
                    System.Console.WriteLine("ro: real auth one");
                    System.Console.WriteLine("ra: real auth all");
                    System.Console.WriteLine("pn: get processor name");
                    System.Console.WriteLine("is: get testmode and testaccount");
                    System.Console.WriteLine("ft: FindTransIdByInvoiceId");
                    System.Console.WriteLine("u1: UI Auth");
                    System.Console.WriteLine("u2: UI Sale");
                    System.Console.WriteLine("u3: UI store card");
                    System.Console.WriteLine("u4: UI Refund");
                    System.Console.WriteLine("u5: UI AddTip");
                    System.Console.WriteLine("u6: UI Activate");
                    System.Console.WriteLine("u7: UI DeActivate");
                    System.Console.WriteLine("u8: UI AdjustBalance");
                    System.Console.WriteLine("u9: UI Acc-Activity");
                    System.Console.WriteLine("ua: UI Inquire");
                    System.Console.WriteLine("ub: UI Void");
                    System.Console.WriteLine("uh: UI Test Customer's FirstName ,LastName and ZipCode");
                    System.Console.WriteLine("ui: CLCUI test get paraments from ini files");


                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
