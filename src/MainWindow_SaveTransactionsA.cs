/*
 * Writes the current document to a binary file as a copy in which selected fields are replaced by
 * generated placeholders, such as T10000 for a transaction name or 1 for an amount, while the live
 * collections stay as they are. SaveTransactionsA first fills the _A collections with copies of
 * transactions, recurrences, events and limits. It then renames categories, subcategories,
 * accounts, payees and event categories in those copies by matching on the original names,
 * rebuilding each list after every renamed item. Each list then gets one trailing marker record,
 * and the lists are written in a fixed order with their strings passed through EnPW. The markers
 * added to the live Currencies, ERates and TransactionsT lists are removed again afterwards.
 * RightParent checks a subcategory's parent against the original category list, which is why
 * subcategories are renamed before their parent categories.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace obbevan
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the substituted copies and writes them to fileName, which File.Create creates or
        /// overwrites. Each flag such as cboxTransDescription is read as a plain boolean and picks,
        /// field by field, between the stored value and a placeholder. With every flag clear, the
        /// file holds the original names and amounts. The copies are built with null attached files
        /// and links, so each copied record is written with only the empty terminators for those
        /// lists.
        /// </summary>
        private void SaveTransactionsA(string fileName)
        {
            // t1, r1 and et1 are scratch lists reused by every rename pass below, and each pass
            // clears them before collecting its rebuilt records.
            ObservableCollection<Transact> t1 = new ObservableCollection<Transact>();
            ObservableCollection<Event> et1 = new ObservableCollection<Event>();
            ObservableCollection<Recurrence> r1 = new ObservableCollection<Recurrence>();
            string s11 = "", s12 = "", s13 = "", s14 = "", s15 = "", s16 = "", s17 = "", s18 = "", s19 = "";
            // The _A lists are fields that still hold the previous save's copies and trailing
            // marker records, so they are emptied before being refilled.
            Transactions_A.Clear();
            TransCategories_A.Clear();
            Recurrences_A.Clear();
            Accounts_A.Clear();
            Payees_A.Clear();
            Limits_A.Clear();
            Events_A.Clear();
            EventCategories_A.Clear();
            // l1 numbers the placeholders and is reset to 10000 before each section. The first
            // record of every section therefore gets 10000, so several sections can yield the same
            // text, such as N10000 for both the first transaction note and the first event note.
            int l1 = 10000;
            foreach (Transact TA in Transactions)
            {
                string tsn = "";
                if (cboxTransDescription)
                {
                    // The counter advances once per record, so one transaction's name and note
                    // placeholders share a number, e.g. T10000 and N10000.
                    tsn = "T" + l1.ToString();
                }
                else
                {
                    tsn = TA.Name;
                }
                decimal tsa = 0;
                if (cboxTransAmount)
                {
                    // With the amount flag set, every transaction price in the copy is 1; the same
                    // flag also drives the recurrence amounts below.
                    tsa = 1;
                }
                else
                {
                    tsa = TA.Price;
                }
                string tsno = "";
                if (cboxTransNotes)
                {
                    tsno = "N" + l1.ToString();
                }
                else
                {
                    tsno = TA.Note;
                }
                // The counter advances whether or not any flag is set, so placeholder numbers
                // follow the record's position in Transactions; the fifth transaction, for
                // example, gets 10004.
                l1++;
                
                // The copy keeps category, subcategory, account and payee under their original
                // names, and the passes below rewrite them once the matching category, account or
                // payee has its own placeholder. Attached files and links are passed as null.
                Transactions_A.Add(new Transact(TA.IE, tsn, tsa, TA.Date, TA.Category, TA.SubCategory, TA.Account, tsno, TA.RTransNo, TA.Remind, TA.Payee, TA.Spender, TA.StrforBool, TA.Tag1, TA.Tag2, TA.Tag3, null, null));
            }
            l1 = 10000;
            // Recurrences are copied the same way with R as the name prefix; only the base
            // transaction BTrans is rebuilt, while the pattern fields from No to Month are copied
            // unchanged.
            foreach (Recurrence Rec in Recurrences)
            {
                string tsn = "";
                if (cboxTransDescription)
                {
                    tsn = "R" + l1.ToString();
                }
                else
                {
                    tsn = Rec.BTrans.Name;
                }
                decimal tsa = 0;
                if (cboxTransAmount)
                {
                    tsa = 1;
                }
                else
                {
                    tsa = Rec.BTrans.Price;
                }
                string tsno = "";
                if (cboxTransNotes)
                {
                    tsno = "N" + l1.ToString();
                }
                else
                {
                    tsno = Rec.BTrans.Note;
                }
                // The same position rule holds here, so the third recurrence gets R10002 and, if
                // notes are replaced, N10002.
                l1++;
                Recurrences_A.Add(new Recurrence(Rec.No, Rec.SDate, Rec.EDate, Rec.AllOccurrences, Rec.Occurrences, Rec.RPattern, Rec.TPattern, Rec.H, Rec.K, Rec.Szer, Rec.C, Rec.P, Rec.Szom, Rec.V, Rec.No2, Rec.Day, Rec.Month, new Transact(Rec.BTrans.IE, tsn, tsa, Rec.BTrans.Date, Rec.BTrans.Category, Rec.BTrans.SubCategory, Rec.BTrans.Account, tsno, Rec.BTrans.RTransNo, Rec.BTrans.Remind, Rec.BTrans.Payee, Rec.BTrans.Spender, Rec.BTrans.StrforBool, Rec.BTrans.Tag1, Rec.BTrans.Tag2, Rec.BTrans.Tag3, null, null)));
            }
            l1 = 10000;
            // Events use the E, W and N prefixes with one counter value per event; the third
            // event, for example, gets E10002, W10002 and N10002 for whichever flags are set.
            foreach (Event Ev in Events)
            {
                string tsn = "";
                if (cboxEventSubject)
                {
                    tsn = "E" + l1.ToString();
                }
                else
                {
                    tsn = Ev.Subject;
                }
                string tsw = "";
                if (cboxEventWhere)
                {
                    tsw = "W" + l1.ToString();
                }
                else
                {
                    tsw = Ev.Where;
                }
                string tsno = "";
                if (cboxEventNotes)
                {
                    tsno = "N" + l1.ToString();
                }
                else
                {
                    tsno = Ev.Note;
                }
                l1++;
                // The event keeps its original Category here, and the event-category pass at the
                // end replaces it.
                Events_A.Add(new Event(tsn, Ev.Date_Time, Ev.Category, Ev.Priority, tsno, tsw, null, null));
            }
            // Limits need no counter because only the amount can be replaced; CatNumber and
            // Currency are copied as they stand.
            foreach (Limit Lim in Limits)
            {
                decimal tsa = 0;
                if (cboxLimitAmount)
                {
                    tsa = 1;
                }
                else
                {
                    tsa = Lim.Lim;
                }
                Limits_A.Add(new Limit(Lim.CatNumber, tsa, Lim.Currency));
            }

            

            // Subcategories (Parent not 0) are renamed before top-level categories. The match
            // below uses RightParent, which compares the record's Category with the original names
            // in TransCategories, so it succeeds only while the copies still hold their original
            // category names.
            l1 = 10000;
            foreach (TransCat TrCa in TransCategories)//zmiana nazw kategorii
            {
                string tsn = "";
                if (TrCa.Parent != 0)//gdy subkategoria
                {
                    // The scratch lists are cleared for every category; otherwise the previous
                    // category's rebuilt records would be appended again and the list would grow
                    // on each pass.
                    t1.Clear();
                    r1.Clear();
                    // Here the counter advances only when the flag is set. With the flag set, the
                    // first subcategory in list order becomes SC10000 and the next SC10001; with
                    // it clear, l1 stays at 10000.
                    if (cboxCategoriesName)
                    {
                        tsn = "SC" + l1.ToString();
                        l1++;
                    }
                    else
                    {
                        tsn = TrCa.Name;
                    }
                    // The category copy keeps its Number, Parent and CategoryType, so only names
                    // change and the link from subcategory to parent by number still holds.
                    TransCategories_A.Add(new TransCat(TrCa.CategoryType, TrCa.Number, TrCa.Parent, tsn));
                    foreach (Transact TrC in Transactions_A)//zmiana nazw subkategorii w transakcjach
                    {
                        // A record matches only when both its subcategory name and its parent
                        // agree. For example, subcategory Lunch with Parent 4 matches a
                        // transaction whose SubCategory is Lunch only if category 4 in the
                        // original list has the same name as that transaction's Category.
                        if (TrC.SubCategory == TrCa.Name && RightParent(TrCa.Parent, TrC.Category))//gdy subkategoria i rodzic sie zgadza
                        {
                            // A fresh Transact carries the new subcategory, and every other field
                            // is taken from the current copy, so substitutions made earlier in
                            // this method survive.
                            t1.Add(new Transact(TrC.IE, TrC.Name, TrC.Price, TrC.Date, TrC.Category, tsn, TrC.Account, TrC.Note, TrC.RTransNo, TrC.Remind, TrC.Payee, TrC.Spender, TrC.StrforBool, TrC.Tag1, TrC.Tag2, TrC.Tag3, null, null));
                        }
                        else
                        {
                            // Records that don't match are carried over as the same objects.
                            t1.Add(TrC);
                        }
                    }
                    // The rebuilt list replaces the copy's contents only after the loop, because
                    // items can't be replaced in a collection while it is being enumerated by its
                    // own foreach.
                    Transactions_A.Clear();
                    foreach (Transact TrC in t1)
                    {
                        Transactions_A.Add(TrC);
                    }
                    // The recurrence copies are rebuilt the same way, matching on the base
                    // transaction's SubCategory and Category.
                    foreach (Recurrence Rec in Recurrences_A)//zmiana nazw subkategorii w rekurencjach
                    {
                        
                        if (Rec.BTrans.SubCategory == TrCa.Name && RightParent(TrCa.Parent, Rec.BTrans.Category))//gdy subkategoria i rodzic sie zgadza
                        {

                            r1.Add(new Recurrence(Rec.No, Rec.SDate, Rec.EDate, Rec.AllOccurrences, Rec.Occurrences, Rec.RPattern, Rec.TPattern, Rec.H, Rec.K, Rec.Szer, Rec.C, Rec.P, Rec.Szom, Rec.V, Rec.No2, Rec.Day, Rec.Month, new Transact(Rec.BTrans.IE, Rec.BTrans.Name, Rec.BTrans.Price, Rec.BTrans.Date, Rec.BTrans.Category, tsn, Rec.BTrans.Account, Rec.BTrans.Note, Rec.BTrans.RTransNo, Rec.BTrans.Remind, Rec.BTrans.Payee, Rec.BTrans.Spender, Rec.BTrans.StrforBool, Rec.BTrans.Tag1, Rec.BTrans.Tag2, Rec.BTrans.Tag3, null, null)));
                        }
                        else
                        {
                            r1.Add(Rec);
                        }
                    }
                    Recurrences_A.Clear();
                    foreach (Recurrence Rec in r1)
                    {
                        Recurrences_A.Add(Rec);
                    }
                }
            }
            // Top-level categories (Parent 0) get C placeholders with the counter restarted, so
            // C10000 and SC10000 can both appear.
            l1 = 10000;
            foreach (TransCat TrCa in TransCategories)
            {
                string tsn = "";
                if (TrCa.Parent == 0)//gdy nie subkategoria
                {
                    // The scratch lists are cleared per category here for the same reason as in
                    // the subcategory pass.
                    t1.Clear();
                    r1.Clear();
                    if (cboxCategoriesName)
                    {
                        tsn = "C" + l1.ToString();
                        l1++;
                    }
                    else
                    {
                        tsn = TrCa.Name;
                    }
                    TransCategories_A.Add(new TransCat(TrCa.CategoryType, TrCa.Number, TrCa.Parent, tsn));
                    foreach (Transact TrC in Transactions_A)//zmiana nazw kategorii w transakcjach
                    {
                        // A top-level category matches on its name and on the record's IE
                        // equalling the category's CategoryType, so two categories with the same
                        // name but different types are each renamed only in records of their own
                        // type.
                        if (TrC.Category == TrCa.Name && TrC.IE == TrCa.CategoryType)
                        {
                            t1.Add(new Transact(TrC.IE, TrC.Name, TrC.Price, TrC.Date, tsn, TrC.SubCategory, TrC.Account, TrC.Note, TrC.RTransNo, TrC.Remind, TrC.Payee, TrC.Spender, TrC.StrforBool, TrC.Tag1, TrC.Tag2, TrC.Tag3, null, null));
                        }
                        else if (TrC.SubCategory == TrCa.Name && RightParent(TrCa.Parent, TrC.Category))//gdy subkategoria i rodzic sie zgadza
                        {
                            t1.Add(new Transact(TrC.IE, TrC.Name, TrC.Price, TrC.Date, TrC.Category, tsn, TrC.Account, TrC.Note, TrC.RTransNo, TrC.Remind, TrC.Payee, TrC.Spender, TrC.StrforBool, TrC.Tag1, TrC.Tag2, TrC.Tag3, null, null));
                        }
                        else
                        {
                            t1.Add(TrC);
                        }
                    }
                    Transactions_A.Clear();
                    foreach (Transact TrC in t1)
                    {
                        Transactions_A.Add(TrC);
                    }
                    // Recurrence base transactions are matched by the same rules as the
                    // transactions above.
                    foreach (Recurrence Rec in Recurrences_A)//zmiana nazw kategorii w rekurencjach
                    {
                        if (Rec.BTrans.Category == TrCa.Name && Rec.BTrans.IE == TrCa.CategoryType)
                        {
                            r1.Add(new Recurrence(Rec.No, Rec.SDate, Rec.EDate, Rec.AllOccurrences, Rec.Occurrences, Rec.RPattern, Rec.TPattern, Rec.H, Rec.K, Rec.Szer, Rec.C, Rec.P, Rec.Szom, Rec.V, Rec.No2, Rec.Day, Rec.Month, new Transact(Rec.BTrans.IE, Rec.BTrans.Name, Rec.BTrans.Price, Rec.BTrans.Date, tsn, Rec.BTrans.SubCategory, Rec.BTrans.Account, Rec.BTrans.Note, Rec.BTrans.RTransNo, Rec.BTrans.Remind, Rec.BTrans.Payee, Rec.BTrans.Spender, Rec.BTrans.StrforBool, Rec.BTrans.Tag1, Rec.BTrans.Tag2, Rec.BTrans.Tag3, null, null)));
                        }
                        else if (Rec.BTrans.SubCategory == TrCa.Name && RightParent(TrCa.Parent, Rec.BTrans.Category))//gdy subkategoria i rodzic sie zgadza
                        {

                            r1.Add(new Recurrence(Rec.No, Rec.SDate, Rec.EDate, Rec.AllOccurrences, Rec.Occurrences, Rec.RPattern, Rec.TPattern, Rec.H, Rec.K, Rec.Szer, Rec.C, Rec.P, Rec.Szom, Rec.V, Rec.No2, Rec.Day, Rec.Month, new Transact(Rec.BTrans.IE, Rec.BTrans.Name, Rec.BTrans.Price, Rec.BTrans.Date, Rec.BTrans.Category, tsn, Rec.BTrans.Account, Rec.BTrans.Note, Rec.BTrans.RTransNo, Rec.BTrans.Remind, Rec.BTrans.Payee, Rec.BTrans.Spender, Rec.BTrans.StrforBool, Rec.BTrans.Tag1, Rec.BTrans.Tag2, Rec.BTrans.Tag3, null, null)));
                        }
                        else
                        {
                            r1.Add(Rec);
                        }
                    }
                    Recurrences_A.Clear();
                    foreach (Recurrence Rec in r1)
                    {
                        Recurrences_A.Add(Rec);
                    }
                }
            }
            l1 = 10000;
            // Accounts are matched on their original Name. By this point the category fields in
            // the copies may already hold placeholders, while the account fields are still
            // original.
            foreach (Account Acc in Accounts)//zmiana nazw kont w transakcjach i rec sfalsyfikowanych
            {
                // The scratch lists are cleared per account so that each rebuild starts empty.
                t1.Clear();
                r1.Clear();
                // l12 and l13 fill the initial-balance and minimum-balance arguments. Both follow
                // the initial-balance flag, so with the flag set both become 1.
                string l11="", l12="", l13="", l14="";
                if (cboxAccountDescription)
                {
                    l11 = "A" + l1.ToString();
                }
                else
                {
                    l11 = Acc.Name;
                }
                if (cboxAccountInitialBalance)
                {
                    l12 = "1";
                }
                else
                {
                    l12 = Acc.IBalance.ToString();
                }
                if (cboxAccountInitialBalance)
                {
                    l13 = "1";
                }
                else
                {
                    l13 = Acc.MinBalance.ToString();
                }
                if (cboxAccountNotes)
                {
                    l14 = "N" + l1.ToString();
                }
                else
                {
                    l14 = Acc.Note;
                }
                l1++;
                // l12 and l13 are parsed back with Convert.ToDecimal, so "1" becomes 1m and an
                // unsubstituted balance is read back from its own ToString text. The account copy
                // gets an empty StrforBool and null attached files and links.
                Accounts_A.Add(new Account(Acc.Number, l11, Acc.Currency, l14, Convert.ToDecimal(l12), Convert.ToDecimal(l13), Acc.IDate, "", null, null));
                foreach (Transact TrA in Transactions_A)
                {
                    // Transactions whose Account equals this account's original name get l11,
                    // which is either the placeholder or the unchanged name.
                    if (TrA.Account == Acc.Name)
                    {
                        t1.Add(new Transact(TrA.IE, TrA.Name, TrA.Price, TrA.Date, TrA.Category, TrA.SubCategory, l11, TrA.Note, TrA.RTransNo, TrA.Remind, TrA.Payee, TrA.Spender, TrA.StrforBool, TrA.Tag1, TrA.Tag2, TrA.Tag3, null, null));
                    }
                    else
                    {
                        t1.Add(TrA);
                    }
                }
                Transactions_A.Clear();
                foreach (Transact TrA in t1)
                {
                    Transactions_A.Add(TrA);
                }
                foreach (Recurrence Rec in Recurrences_A)
                {
                    // Recurrence base transactions are matched on the same original account name.
                    if (Rec.BTrans.Account == Acc.Name)
                    {
                        r1.Add(new Recurrence(Rec.No, Rec.SDate, Rec.EDate, Rec.AllOccurrences, Rec.Occurrences, Rec.RPattern, Rec.TPattern, Rec.H, Rec.K, Rec.Szer, Rec.C, Rec.P, Rec.Szom, Rec.V, Rec.No2, Rec.Day, Rec.Month, new Transact(Rec.BTrans.IE, Rec.BTrans.Name, Rec.BTrans.Price, Rec.BTrans.Date, Rec.BTrans.Category, Rec.BTrans.SubCategory, l11, Rec.BTrans.Note, Rec.BTrans.RTransNo, Rec.BTrans.Remind, Rec.BTrans.Payee, Rec.BTrans.Spender, Rec.BTrans.StrforBool, Rec.BTrans.Tag1, Rec.BTrans.Tag2, Rec.BTrans.Tag3, null, null)));
                    }
                    else
                    {
                        r1.Add(Rec);
                    }
                }
                Recurrences_A.Clear();
                foreach (Recurrence Rec in r1)
                {
                    Recurrences_A.Add(Rec);
                }
            }
            
            l1 = 10000;
            // Payees are matched on Description and rewritten in the copied transactions and
            // recurrences.
            foreach (Payee Pay in Payees)//zmiana nazw kontrahentów w transakcjach
            {
                t1.Clear();
                r1.Clear();
                // Six strings are prepared per payee, and each is either its placeholder or the
                // stored field.
                string l11 = "", l12 = "", l13 = "", l14="", l15 = "", l16 = "";
                if (cboxPayeeDescription)
                {
                    // All six payee fields of one payee share the counter value, which advances
                    // once per payee.
                    l11 = "P" + l1.ToString();
                }
                else
                {
                    l11 = Pay.Description;
                }
                if (cboxPayeeWeb)
                {
                    l12 = "W" + l1.ToString();
                }
                else
                {
                    l12 = Pay.Web;
                }
                if (cboxPayeeEmail)
                {
                    l13 = "E" + l1.ToString();
                }
                else
                {
                    l13 = Pay.Email;
                }
                if (cboxPayeeAddress)
                {
                    // Address placeholders use A like account names; since both counters start at
                    // 10000, A10000 can name both an account and a payee address in the same file.
                    l14 = "A" + l1.ToString();
                }
                else
                {
                    l14 = Pay.Address;
                }
                if (cboxPayeePhone)
                {
                    // Ph differs from the P used for descriptions, so phone placeholders and
                    // description placeholders with the same number don't produce the same text.
                    l15 = "Ph" + l1.ToString();
                }
                else
                {
                    l15 = Pay.Phone;
                }
                if (cboxPayeeNotes)
                {
                    l16 = "N" + l1.ToString();
                }
                else
                {
                    l16 = Pay.Note;
                }
                l1++;
                // The payee copy keeps its Number and StrforBool, and its attached files and links
                // are null.
                Payees_A.Add(new Payee(Pay.Number, l11, l12, l13, l14, l15, l16, Pay.StrforBool, null, null));
                foreach (Transact TrA in Transactions_A)
                {
                    if (TrA.Payee == Pay.Description)
                    {
                        t1.Add(new Transact(TrA.IE, TrA.Name, TrA.Price, TrA.Date, TrA.Category, TrA.SubCategory, TrA.Account, TrA.Note, TrA.RTransNo, TrA.Remind, l11, TrA.Spender, TrA.StrforBool, TrA.Tag1, TrA.Tag2, TrA.Tag3, null, null));
                    }
                    else
                    {
                        t1.Add(TrA);
                    }
                }
                Transactions_A.Clear();
                foreach (Transact TrA in t1)
                {
                    Transactions_A.Add(TrA);
                }
                foreach (Recurrence Rec in Recurrences_A)
                {
                    if (Rec.BTrans.Payee == Pay.Description)
                    {
                        r1.Add(new Recurrence(Rec.No, Rec.SDate, Rec.EDate, Rec.AllOccurrences, Rec.Occurrences, Rec.RPattern, Rec.TPattern, Rec.H, Rec.K, Rec.Szer, Rec.C, Rec.P, Rec.Szom, Rec.V, Rec.No2, Rec.Day, Rec.Month, new Transact(Rec.BTrans.IE, Rec.BTrans.Name, Rec.BTrans.Price, Rec.BTrans.Date, Rec.BTrans.Category, Rec.BTrans.SubCategory, Rec.BTrans.Account, Rec.BTrans.Note, Rec.BTrans.RTransNo, Rec.BTrans.Remind, l11, Rec.BTrans.Spender, Rec.BTrans.StrforBool, Rec.BTrans.Tag1, Rec.BTrans.Tag2, Rec.BTrans.Tag3, null, null)));
                    }
                    else
                    {
                        r1.Add(Rec);
                    }
                }
                Recurrences_A.Clear();
                foreach (Recurrence Rec in r1)
                {
                    Recurrences_A.Add(Rec);
                }
            }
            l1 = 10000;
            // Event categories are plain strings renamed to ECAT placeholders, with the counter
            // advancing only when the flag is set. Events in the copy are matched on the original
            // category string, which is still there because the event copies kept it.
            foreach (string EvCat in EventCategories)
            {
                et1.Clear();
                string l11 = "";
                if (cboxCategoriesName)
                {
                    l11 = "ECAT" + l1.ToString();
                    l1++;
                }
                else
                {
                    l11 = EvCat;
                }
                // EventCategories_A receives the names in the same order as EventCategories.
                EventCategories_A.Add(l11);
                foreach (Event Ev in Events_A)//zmiana nazw kategorii w wydarzeniach
                {
                    
                    if (Ev.Category == EvCat)
                    {
                        et1.Add(new Event(Ev.Subject, Ev.Date_Time, l11, Ev.Priority, Ev.Note, Ev.Where, null, null));
                    }
                    else
                    {
                        et1.Add(Ev);
                    }
                }
                // Events_A is rebuilt after each category, just as the transaction lists are.
                Events_A.Clear();
                foreach (Event Ev in et1)
                {
                    Events_A.Add(Ev);
                }
            }

           

            // Each of these lists holds one empty entry numbered 0. They are shared by several
            // trailing records below, so those records write one blank entry before their
            // terminators.
            ObservableCollection<AttachedFile> nAF = new ObservableCollection<AttachedFile>();//add empty 
            nAF.Add(new AttachedFile(0, "", "", ""));
            ObservableCollection<Links> nL = new ObservableCollection<Links>();
            nL.Add(new Links(0, "", "", ""));
            // Each list receives one trailing record with a marker value (255, -255 or 99999) in a
            // key field, and since every list is written in full, the marker comes out last in its
            // section. The marker transaction has RTransNo 0, so the filter in the transaction
            // loop still writes it.
            Transactions_A.Add(new Transact(255, "", 0, new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), "", "", "", "", 0, false, "", "", "", "", "", "", nAF, nL));
            TransactionsT.Add(new TransactT(255, "", 0, new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), "", "", "", 0));
            TransCategories_A.Add(new TransCat(255, 0, 0, ""));
            // Currencies and ERates aren't copied: the live lists receive their trailing records
            // here and lose them again after the write.
            Currencies.Add(new Currency(255, "", "", 0, 0, 0));
            ERates.Add(new ExchangeRate("", "", -255m));
            Accounts_A.Add(new Account(255, "", "", "", 0m, 0m, new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), "", nAF, nL));
            // The payee marker uses Number 99999 where most other lists use 255.
            Payees_A.Add(new Payee(99999, "", "", "", "", "", "", "", nAF, nL));
            Limits_A.Add(new Limit(-255, 0, 0));
            // The marker recurrence has No -255, and its base transaction shares the one-entry nAF
            // and nL lists.
            Recurrences_A.Add(new Recurrence(-255, new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), 0, 0, 0, 0, false, false, false, false, false, false, false, 0, 0, 0, new Transact(0, "", 0, new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), "", "", "", "", 0, false, "", "", "", "", "", "", nAF, nL)));
            Events_A.Add(new Event("", new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), "", 255, "", "", nAF, nL));
            // A failure to write is reported. The code after the catch runs in either case.
            try
            {
                // BinaryWriter writes each string with a length prefix, and the sections carry no
                // counts, so the order is the whole format: version, password, currencies,
                // exchange rates, accounts, payees, limits, transactions, transaction categories,
                // recurrences, events, event categories, end string, then the settings.
                using (BinaryWriter wr = new BinaryWriter(File.Create(fileName)))
                {
                    wr.Write(ProgramVersionNumber);
                    // docPW is the only value passed to EnPW with true; every other string in the
                    // file uses false.
                    wr.Write(EnPW(docPW, true));
                    
                    foreach (Currency Cur in Currencies)
                    {
                        wr.Write(Cur.Number);
                        wr.Write(EnPW(Cur.Name, false));
                        wr.Write(EnPW(Cur.Code, false));
                        wr.Write(Cur.Dec);
                        wr.Write(Cur.Alignment);
                        wr.Write(Cur.Active);
                    }
                    foreach (ExchangeRate ER in ERates)
                    {
                        wr.Write(EnPW(ER.Currency1, false));
                        wr.Write(EnPW(ER.Currency2, false));
                        wr.Write(ER.Exchange_Rate);
                    }
                    foreach (Account Acc in Accounts_A)
                    {
                        wr.Write(Acc.Number);
                        wr.Write(EnPW(Acc.Name, false));
                        wr.Write(EnPW(Acc.Currency, false));
                        wr.Write(EnPW(Acc.Note, false));
                        wr.Write(Acc.IBalance);
                        wr.Write(Acc.MinBalance);
                        // Dates are written as three separate values, Year, Month and Day, so the
                        // time of day is dropped; events are the one section that also writes Hour
                        // and Minute.
                        wr.Write(Acc.IDate.Year);
                        wr.Write(Acc.IDate.Month);
                        wr.Write(Acc.IDate.Day);
                        wr.Write(Acc.StrforBool);
                        // The attached-file list ends with a terminator of the same four-field
                        // shape as an entry: the byte 255 and three empty EnPW strings. A null
                        // list writes only the terminator, and the link list below follows the
                        // same rule.
                        if (Acc.AttachedFiles != null)
                        {
                            foreach (AttachedFile tAF in Acc.AttachedFiles)
                            {
                                wr.Write(tAF.Number);
                                wr.Write(EnPW(tAF.File, false));
                                wr.Write(EnPW(tAF.Description, false));
                                wr.Write(EnPW(tAF.Note, false));
                            }
                        }
                        wr.Write(Convert.ToByte(255));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                        if (Acc.Links != null)
                        {
                            foreach (Links tl in Acc.Links)
                            {
                                wr.Write(tl.Number);
                                wr.Write(EnPW(tl.Link, false));
                                wr.Write(EnPW(tl.Description, false));
                                wr.Write(EnPW(tl.Note, false));
                            }
                        }
                        wr.Write(Convert.ToByte(255));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                    }
                    foreach (Payee Pay in Payees_A)
                    {
                        wr.Write(Pay.Number);
                        wr.Write(EnPW(Pay.Description, false));
                        wr.Write(EnPW(Pay.Web, false));
                        wr.Write(EnPW(Pay.Email, false));
                        wr.Write(EnPW(Pay.Address, false));
                        wr.Write(EnPW(Pay.Phone, false));
                        wr.Write(EnPW(Pay.Note, false));
                        // The payee's StrforBool goes through EnPW, unlike the transaction
                        // StrforBool written further down.
                        wr.Write(EnPW(Pay.StrforBool, false));
                        if (Pay.AttachedFiles != null)
                        {
                            foreach (AttachedFile tAF in Pay.AttachedFiles)
                            {
                                wr.Write(tAF.Number);
                                wr.Write(EnPW(tAF.File, false));
                                wr.Write(EnPW(tAF.Description, false));
                                wr.Write(EnPW(tAF.Note, false));
                            }
                        }
                        wr.Write(Convert.ToByte(255));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                        if (Pay.Links != null)
                        {
                            foreach (Links tl in Pay.Links)
                            {
                                wr.Write(tl.Number);
                                wr.Write(EnPW(tl.Link, false));
                                wr.Write(EnPW(tl.Description, false));
                                wr.Write(EnPW(tl.Note, false));
                            }
                        }
                        wr.Write(Convert.ToByte(255));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                        wr.Write(EnPW("", false));
                    }
                    foreach (Limit Lim in Limits_A)
                    {
                        wr.Write(Lim.CatNumber);
                        wr.Write(Lim.Lim);
                        wr.Write(Lim.Currency);
                    }

                    // Only transactions with RTransNo 0 are written, and the others are skipped
                    // together with their attachments and links. The marker transaction passes
                    // because it was built with RTransNo 0.
                    foreach (Transact TrA in Transactions_A)
                    {
                        if (TrA.RTransNo == 0)
                        {
                            wr.Write(TrA.IE);
                            wr.Write(EnPW(TrA.Name, false));
                            wr.Write(TrA.Price);
                            wr.Write(TrA.Date.Year);
                            wr.Write(TrA.Date.Month);
                            wr.Write(TrA.Date.Day);

                            // s11 to s19 are declared once for the whole method and are set for
                            // each record; a null field is written as an empty string.
                            s11 = TrA.Category ?? "";
                            wr.Write(EnPW(s11, false));
                            s12 = TrA.SubCategory ?? "";
                            wr.Write(EnPW(s12, false));
                            wr.Write(EnPW(TrA.Account, false));
                            s13 = TrA.Note ?? "";
                            wr.Write(EnPW(s13, false));
                            // RTransNo is always 0 at this point because of the filter above.
                            wr.Write(TrA.RTransNo);
                            wr.Write(Convert.ToBoolean(TrA.Remind));
                            s14 = TrA.Payee ?? "";
                            wr.Write(EnPW(s14, false));
                            s15 = TrA.Spender ?? "";
                            wr.Write(EnPW(s15, false));
                            s16 = TrA.StrforBool ?? "";
                            // s16 is the one transaction text field written without EnPW.
                            wr.Write(s16);
                            s17 = TrA.Tag1 ?? "";
                            wr.Write(EnPW(s17, false));
                            s18 = TrA.Tag2 ?? "";
                            wr.Write(EnPW(s18, false));
                            s19 = TrA.Tag3 ?? "";
                            wr.Write(EnPW(s19, false));
                            if (TrA.AttachedFiles != null)
                            {
                                foreach (AttachedFile tAF in TrA.AttachedFiles)
                                {
                                    wr.Write(tAF.Number);
                                    wr.Write(EnPW(tAF.File, false));
                                    wr.Write(EnPW(tAF.Description, false));
                                    wr.Write(EnPW(tAF.Note, false));
                                }
                            }
                            wr.Write(Convert.ToByte(255));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            if (TrA.Links != null)
                            {
                                foreach (Links tl in TrA.Links)
                                {
                                    wr.Write(tl.Number);
                                    wr.Write(EnPW(tl.Link, false));
                                    wr.Write(EnPW(tl.Description, false));
                                    wr.Write(EnPW(tl.Note, false));
                                }
                            }
                            wr.Write(Convert.ToByte(255));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                        }
                    }
                    // Each category writes its type, number and parent before its name; the marker
                    // appended earlier has type 255, number 0, parent 0 and an empty name.
                    foreach (TransCat TCA in TransCategories_A)
                    {
                        wr.Write(TCA.CategoryType);
                        wr.Write(TCA.Number);
                        wr.Write(TCA.Parent);
                        wr.Write(EnPW(TCA.Name, false));
                    }
                    // Each recurrence writes its pattern fields in constructor order, followed by
                    // its base transaction in the same layout as a transaction record except for
                    // the date.
                    foreach (Recurrence Rec in Recurrences_A)
                    {
                            wr.Write(Rec.No);
                            wr.Write(Rec.SDate.Year);
                            wr.Write(Rec.SDate.Month);
                            wr.Write(Rec.SDate.Day);
                            wr.Write(Rec.EDate.Year);
                            wr.Write(Rec.EDate.Month);
                            wr.Write(Rec.EDate.Day);
                            wr.Write(Rec.AllOccurrences);
                            wr.Write(Rec.Occurrences);
                            wr.Write(Rec.RPattern);
                            wr.Write(Rec.TPattern);
                            wr.Write(Rec.H);
                            wr.Write(Rec.K);
                            wr.Write(Rec.Szer);
                            wr.Write(Rec.C);
                            wr.Write(Rec.P);
                            wr.Write(Rec.Szom);
                            wr.Write(Rec.V);
                            wr.Write(Rec.No2);
                            wr.Write(Rec.Day);
                            wr.Write(Rec.Month);
                            wr.Write(Rec.BTrans.IE);
                            wr.Write(EnPW(Rec.BTrans.Name, false));
                            wr.Write(Rec.BTrans.Price);
                            // Today's date is written in place of the base transaction's date, so
                            // every recurrence in the file carries the date of the save.
                            wr.Write(DateTime.Today.Year);
                            wr.Write(DateTime.Today.Month);
                            wr.Write(DateTime.Today.Day);
                            s11 = Rec.BTrans.Category ?? "";
                            wr.Write(EnPW(s11, false));
                            s12 = Rec.BTrans.SubCategory ?? "";
                            wr.Write(EnPW(s12, false));
                            wr.Write(EnPW(Rec.BTrans.Account, false));
                            s13 = Rec.BTrans.Note ?? "";
                            wr.Write(EnPW(s13, false));
                            wr.Write(Rec.BTrans.RTransNo);
                            wr.Write(Convert.ToBoolean(Rec.BTrans.Remind));
                            s14 = Rec.BTrans.Payee ?? "";
                            wr.Write(EnPW(s14, false));
                            s15 = Rec.BTrans.Spender ?? "";
                            wr.Write(EnPW(s15, false));
                            s16 = Rec.BTrans.StrforBool ?? "";
                            wr.Write(s16);
                            s17 = Rec.BTrans.Tag1 ?? "";
                            wr.Write(EnPW(s17, false));
                            s18 = Rec.BTrans.Tag2 ?? "";
                            wr.Write(EnPW(s18, false));
                            s19 = Rec.BTrans.Tag3 ?? "";
                            wr.Write(EnPW(s19, false));
                            if (Rec.BTrans.AttachedFiles != null)
                            {
                                foreach (AttachedFile tAF in Rec.BTrans.AttachedFiles)
                                {
                                    wr.Write(tAF.Number);
                                    wr.Write(EnPW(tAF.File, false));
                                    wr.Write(EnPW(tAF.Description, false));
                                    wr.Write(EnPW(tAF.Note, false));
                                }
                            }
                            wr.Write(Convert.ToByte(255));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            if (Rec.BTrans.Links != null)
                            {
                                foreach (Links tl in Rec.BTrans.Links)
                                {
                                    wr.Write(tl.Number);
                                    wr.Write(EnPW(tl.Link, false));
                                    wr.Write(EnPW(tl.Description, false));
                                    wr.Write(EnPW(tl.Note, false));
                                }
                            }
                            wr.Write(Convert.ToByte(255));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                        
                    }
                    // Each event writes its date followed by Hour and Minute, so seconds are
                    // dropped.
                    foreach (Event Ev in Events_A)
                    {
                        wr.Write(EnPW(Ev.Subject, false));
                        wr.Write(Ev.Date_Time.Year);
                        wr.Write(Ev.Date_Time.Month);
                        wr.Write(Ev.Date_Time.Day);
                        wr.Write(Ev.Date_Time.Hour);
                        wr.Write(Ev.Date_Time.Minute);
                        wr.Write(EnPW(Ev.Category, false));
                        // The marker event is the one with Priority 255.
                        wr.Write(Ev.Priority);
                        wr.Write(EnPW(Ev.Note, false));
                        wr.Write(EnPW(Ev.Where, false));
                        
                            if (Ev.AttachedFiles != null)
                            {
                                foreach (AttachedFile tAF in Ev.AttachedFiles)
                                {
                                    wr.Write(tAF.Number);
                                    wr.Write(EnPW(tAF.File, false));
                                    wr.Write(EnPW(tAF.Description, false));
                                    wr.Write(EnPW(tAF.Note, false));
                                }
                            }
                            wr.Write(Convert.ToByte(255));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            if (Ev.Links != null)
                            {
                                foreach (Links tl in Ev.Links)
                                {
                                    wr.Write(tl.Number);
                                    wr.Write(EnPW(tl.Link, false));
                                    wr.Write(EnPW(tl.Description, false));
                                    wr.Write(EnPW(tl.Note, false));
                                }
                            }
                            wr.Write(Convert.ToByte(255));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                            wr.Write(EnPW("", false));
                        
                    }
                    // Event categories have no marker record; the EnPW-encoded string written
                    // after them closes the list.
                    foreach (string EvCat in EventCategories_A)
                    {
                        wr.Write(EnPW(EvCat, false));
                    }
                    wr.Write(EnPW("|   |", false));//end seyence
                    // The document settings follow: the default currency, the calendar flags, the
                    // reserved values and the selected indices of four combo boxes, read from the
                    // window's controls at save time.
                    wr.Write(OptDefCurrency);
                    wr.Write(ShowTransactionsInCalendar);
                    wr.Write(ShowEventsInCalendar);
                    wr.Write(ReservedDocumentBoolParam3);
                    wr.Write(ReservedDocumentBoolParam4);
                    wr.Write(ReservedDocumentBoolParam5);
                    wr.Write(cboxAcc.SelectedIndex);
                    wr.Write(cboxAcc1.SelectedIndex);
                    wr.Write(cboxAcc2.SelectedIndex);
                    wr.Write(cboxPay2.SelectedIndex);
                    wr.Write(ReservedDocumentIntParam5);
                }
            }
            catch
            {
                // Any exception from creating or writing the file lands here. The using block has
                // already disposed the writer, so the file keeps whatever was written before the
                // failure.
                ShowFileAccessWarning(fileName);
            }

            needUpdate = false;
            // Only the trailing records added to the live lists are removed, each by dropping the
            // last item; the _A lists keep theirs until the next call clears them.
            TransactionsT.RemoveAt(TransactionsT.Count - 1);
            Currencies.RemoveAt(Currencies.Count - 1);
            ERates.RemoveAt(ERates.Count - 1);
        }
        
        /// <summary>
        /// Returns true when any category in the original TransCategories has both the given Number
        /// and the given Name. It scans the whole list without stopping early and returns false for
        /// an empty list. For example, RightParent(4, "Food") is true only if category 4 is named
        /// Food.
        /// </summary>
        private bool RightParent(int parentnumber, string parentName)
        {
            bool tmp = false;
            foreach (TransCat TrCC in TransCategories)
            {
                if (TrCC.Number == parentnumber && TrCC.Name == parentName)
                {
                    tmp = true;
                }
            }
            return tmp;
        }
    }
}
