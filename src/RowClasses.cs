/*
 * Builds immutable row objects for list views: each constructor stores its arguments unchanged in
 * get-only properties, so a changed row must be rebuilt rather than edited. RecRow and RemindRow
 * keep the amount in a protected field that only their subclasses publish, as Income (ab, ad) or
 * Expense (ac, ae). The type t extends r by adding a Subcategory and passes its other arguments up
 * to r. All type parameters are chosen by the caller, so a column shows whatever type and format
 * was passed in.
 */
namespace obbevan
{
    // Rows of the list views that are filled with positional constructors. The columns find their
    // values by property name: through DisplayMemberBinding, or through the App.xaml cell
    // templates RightAlignTemplate_DelAccNo and _RTransNo ("No"), _DelAccPriceI ("Income"),
    // _DelAccPriceE ("Expense"), _AccIBal ("IBalance"), _DaysLeft ("DaysLeft") and _ML, _MS, _RO, _R
    // ("Limit", "Spent", "Rest", "Rate"). An income row and an expense row are different classes,
    // so only one of the Income/Expense columns shows the amount.

    /// <summary>A row of lviewAccounts (AccountsWinC).</summary>
    public class b<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
    {
        /// <summary>
        /// Each argument goes, in this order, to the property of the same name with no conversion,
        /// so callers must pass the values in this positional order.
        /// </summary>
        public b(T1 name, T2 currency, T3 note, T4 iBalance, T5 iDate, T6 income, T7 expense, T8 no, T9 attach, T10 links)
        {
            Name = name; Currency = currency; Note = note; IBalance = iBalance; IDate = iDate;
            Income = income; Expense = expense; No = no; Attach = attach; Links = links;
        }
        /// <summary>
        /// Every property here is get-only, so a binding to these columns can only read them and
        /// never write back.
        /// </summary>
        public T1 Name { get; }
        public T2 Currency { get; }
        public T3 Note { get; }
        public T4 IBalance { get; }
        public T5 IDate { get; }
        public T6 Income { get; }
        public T7 Expense { get; }
        public T8 No { get; }
        public T9 Attach { get; }
        public T10 Links { get; }
    }

    /// <summary>What the income (ab) and expense (ac) rows of lviewRec (RecWindowS) share.</summary>
    public abstract class RecRow<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
    {
        /// <summary>
        /// Protected, so only ab and ac create these rows; the argument order must match the order
        /// the derived constructors pass on.
        /// </summary>
        protected RecRow(T1 no, T2 name, T3 sDate, T4 category, T5 subcategory, T6 price, T7 account, T8 payee, T9 attach, T10 links, T11 note, T12 vo, T13 cal)
        {
            No = no; Name = name; SDate = sDate; Category = category; Subcategory = subcategory; Price = price;
            Account = account; Payee = payee; Attach = attach; Links = links; Note = note; Vo = vo; Cal = cal;
        }
        /// <summary>
        /// A field, not a property, so a binding by property name cannot reach it; the amount is
        /// visible only through Income in ab or Expense in ac.
        /// </summary>
        protected readonly T6 Price;
        public T1 No { get; }
        public T2 Name { get; }
        public T3 SDate { get; }
        public T4 Category { get; }
        public T5 Subcategory { get; }
        public T7 Account { get; }
        public T8 Payee { get; }
        public T9 Attach { get; }
        public T10 Links { get; }
        public T11 Note { get; }
        public T12 Vo { get; }
        public T13 Cal { get; }
    }

    public class ab<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> : RecRow<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
    {
        public ab(T1 no, T2 name, T3 sDate, T4 category, T5 subcategory, T6 price, T7 account, T8 payee, T9 attach, T10 links, T11 note, T12 vo, T13 cal)
            : base(no, name, sDate, category, subcategory, price, account, payee, attach, links, note, vo, cal) { }
        /// <summary>
        /// Reads the shared price field; an ab row has no Expense property at all.
        /// </summary>
        public T6 Income { get { return Price; } }
    }

    public class ac<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> : RecRow<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
    {
        public ac(T1 no, T2 name, T3 sDate, T4 category, T5 subcategory, T6 price, T7 account, T8 payee, T9 attach, T10 links, T11 note, T12 vo, T13 cal)
            : base(no, name, sDate, category, subcategory, price, account, payee, attach, links, note, vo, cal) { }
        /// <summary>
        /// Reads the same price field as ab.Income; an ac row has no Income property.
        /// </summary>
        public T6 Expense { get { return Price; } }
    }

    /// <summary>What the income (ad) and expense (ae) rows of lstvTrans (ReminderDialogC) share.</summary>
    public abstract class RemindRow<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
    {
        /// <summary>
        /// The order differs from RecRow: date and daysLeft come right after no, and note comes
        /// before attach and links, so arguments copied between the two row kinds must be
        /// reordered.
        /// </summary>
        protected RemindRow(T1 no, T2 date, T3 daysLeft, T4 name, T5 category, T6 subcategory, T7 price, T8 account, T9 payee, T10 note, T11 attach, T12 links, T13 vo, T14 cal)
        {
            No = no; Date = date; DaysLeft = daysLeft; Name = name; Category = category; Subcategory = subcategory; Price = price;
            Account = account; Payee = payee; Note = note; Attach = attach; Links = links; Vo = vo; Cal = cal;
        }
        /// <summary>
        /// Kept out of property bindings for the same reason as RecRow.Price; ad publishes it as
        /// Income and ae as Expense.
        /// </summary>
        protected readonly T7 Price;
        public T1 No { get; }
        public T2 Date { get; }
        public T3 DaysLeft { get; }
        public T4 Name { get; }
        public T5 Category { get; }
        public T6 Subcategory { get; }
        public T8 Account { get; }
        public T9 Payee { get; }
        public T10 Note { get; }
        public T11 Attach { get; }
        public T12 Links { get; }
        public T13 Vo { get; }
        public T14 Cal { get; }
    }

    public class ad<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> : RemindRow<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
    {
        public ad(T1 no, T2 date, T3 daysLeft, T4 name, T5 category, T6 subcategory, T7 price, T8 account, T9 payee, T10 note, T11 attach, T12 links, T13 vo, T14 cal)
            : base(no, date, daysLeft, name, category, subcategory, price, account, payee, note, attach, links, vo, cal) { }
        public T7 Income { get { return Price; } }
    }

    public class ae<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> : RemindRow<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
    {
        public ae(T1 no, T2 date, T3 daysLeft, T4 name, T5 category, T6 subcategory, T7 price, T8 account, T9 payee, T10 note, T11 attach, T12 links, T13 vo, T14 cal)
            : base(no, date, daysLeft, name, category, subcategory, price, account, payee, note, attach, links, vo, cal) { }
        public T7 Expense { get { return Price; } }
    }

    /// <summary>A category row of lviewMLimits (ReminderDialogC).</summary>
    public class r<T1, T2, T3, T4, T5>
    {
        /// <summary>
        /// Limit, spent, rest and rate are stored exactly as passed; no value here is computed from
        /// another.
        /// </summary>
        public r(T1 category, T2 limit, T3 spent, T4 rest, T5 rate)
        {
            Category = category; Limit = limit; Spent = spent; Rest = rest; Rate = rate;
        }
        public T1 Category { get; }
        public T2 Limit { get; }
        public T3 Spent { get; }
        public T4 Rest { get; }
        public T5 Rate { get; }
    }

    /// <summary>A subcategory row of lviewMLimits (ReminderDialogC).</summary>
    public class t<T1, T2, T3, T4, T5, T6> : r<T1, T3, T4, T5, T6>
    {
        /// <summary>
        /// The type parameters shift by one: T2 is the subcategory, so the base receives T3 to T6
        /// as Limit, Spent, Rest and Rate. For example, t(category, subcategory, 100, 40, 60, rate)
        /// ends with Limit 100, Spent 40 and Rest 60.
        /// </summary>
        public t(T1 category, T2 subcategory, T3 limit, T4 spent, T5 rest, T6 rate)
            : base(category, limit, spent, rest, rate)
        {
            Subcategory = subcategory;
        }
        /// <summary>
        /// Only t rows have this property, so on r rows a column bound to "Subcategory" finds
        /// nothing to show.
        /// </summary>
        public T2 Subcategory { get; }
    }
}
