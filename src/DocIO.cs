using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace obbevan
{
    /// <summary>
    /// Reads and writes the records of the mobile document. A record is one line: its fields in
    /// the order of its constructor, joined with MainWindow.Sep. An attachment or link list is
    /// written as its count followed by four fields per item. Numbers and dates are written
    /// culture-invariantly, so a file reads back the same on any machine. Each reader is the exact
    /// inverse of its writer, except that a null text or list comes back empty.
    /// </summary>
    public static class DocIO
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

        // Sep and NewLineReplacementText both begin with ';'. Every ';' of a text is written as
        // Semi, so an escaped text holds a ';' only at the start of a marker and can never contain
        // Sep. A "\r\n" becomes NewLineReplacementText; a lone "\r" or "\n" gets its own marker.
        private const string Semi = ";mg-SC", Cr = ";mg-CR", Lf = ";mg-LF";

        private static string T(string s)
        {
            return (s ?? "").Replace(";", Semi).Replace("\r\n", MainWindow.NewLineReplacementText).Replace("\r", Cr).Replace("\n", Lf);
        }

        // Undoes T. Semi is replaced last, so no ';' it restores can be read as part of a marker.
        private static string UnT(string s)
        {
            return s.Replace(MainWindow.NewLineReplacementText, "\r\n").Replace(Cr, "\r").Replace(Lf, "\n").Replace(Semi, ";");
        }

        private static string N(IFormattable x)
        {
            return x.ToString(null, CultureInfo.InvariantCulture);
        }

        private static string D(DateTime x)
        {
            return x.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        private static string B(bool x)
        {
            return x.ToString();
        }

        private static string Join(params string[] fields)
        {
            return String.Join(MainWindow.Sep, fields);
        }

        private static string Files(ObservableCollection<AttachedFile> l)
        {
            l = l ?? new ObservableCollection<AttachedFile>();
            return Join(new[] { N(l.Count) }.Concat(l.SelectMany(f => new[] { N(f.Number), T(f.File), T(f.Description), T(f.Note) })).ToArray());
        }

        private static string Links(ObservableCollection<Links> l)
        {
            l = l ?? new ObservableCollection<Links>();
            return Join(new[] { N(l.Count) }.Concat(l.SelectMany(f => new[] { N(f.Number), T(f.Link), T(f.Description), T(f.Note) })).ToArray());
        }

        /// <summary>
        /// Reads the fields of one line in order. A missing or unreadable field throws, and End
        /// throws if fields are left over, so a malformed line never gives a record.
        /// </summary>
        private class DocLine
        {
            private readonly string[] f;
            private int i;

            public DocLine(string line)
            {
                f = line.Split(new[] { MainWindow.Sep }, StringSplitOptions.None);
            }

            // A text that T could not have written (a stray ';') makes the line malformed.
            public string Text() { string s = UnT(f[i]); if (T(s) != f[i++]) throw new FormatException(); return s; }
            public byte Byte() { return byte.Parse(f[i++], CultureInfo.InvariantCulture); }
            public int Int() { return int.Parse(f[i++], CultureInfo.InvariantCulture); }
            public decimal Dec() { return decimal.Parse(f[i++], CultureInfo.InvariantCulture); }
            public bool Bool() { return bool.Parse(f[i++]); }
            public DateTime Date() { return DateTime.ParseExact(f[i++], DateFormat, CultureInfo.InvariantCulture); }

            public ObservableCollection<AttachedFile> Files()
            {
                var l = new ObservableCollection<AttachedFile>();
                for (int n = Int(); n > 0; n--)
                    l.Add(new AttachedFile(Byte(), Text(), Text(), Text()));
                return l;
            }

            public ObservableCollection<Links> Links()
            {
                var l = new ObservableCollection<Links>();
                for (int n = Int(); n > 0; n--)
                    l.Add(new Links(Byte(), Text(), Text(), Text()));
                return l;
            }

            public Transact Transact()
            {
                return new Transact(Byte(), Text(), Dec(), Date(), Text(), Text(), Text(), Text(), Int(), Bool(), Text(), Text(),
                                    Text(), Text(), Text(), Text(), Files(), Links());
            }

            public T End<T>(T record)
            {
                if (i != f.Length) throw new FormatException();
                return record;
            }
        }

        private static bool Can<T>(Func<string, T> convert, string line)
        {
            try
            {
                convert(line);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The export writes no parameter lines, so a parameter line holds nothing to set.
        /// </summary>
        public static void ConvertToAppParameters(string line)
        {
        }

        #region Currency
        public static string CurrencyToString(Currency x)
        {
            return Join(N(x.Number), T(x.Name), T(x.Code), N(x.Dec), N(x.Alignment), N(x.Active));
        }

        public static Currency ConvertDocLinetoCurrency(string line)
        {
            var r = new DocLine(line);
            return r.End(new Currency(r.Byte(), r.Text(), r.Text(), r.Byte(), r.Byte(), r.Byte()));
        }

        public static bool CanConvertDocLinetoCurrency(string line)
        {
            return Can(ConvertDocLinetoCurrency, line);
        }
        #endregion

        #region ExchangeRate
        public static string ExchangeRateToString(ExchangeRate x)
        {
            return Join(T(x.Currency1), T(x.Currency2), N(x.Exchange_Rate));
        }

        public static ExchangeRate ConvertDocLinetoExchangeRate(string line)
        {
            var r = new DocLine(line);
            return r.End(new ExchangeRate(r.Text(), r.Text(), r.Dec()));
        }

        public static bool CanConvertDocLinetoExchangeRate(string line)
        {
            return Can(ConvertDocLinetoExchangeRate, line);
        }
        #endregion

        #region Account
        public static string AccountToString(Account x)
        {
            return Join(N(x.Number), T(x.Name), T(x.Currency), T(x.Note), N(x.IBalance), N(x.MinBalance), D(x.IDate), T(x.StrforBool),
                        Files(x.AttachedFiles), Links(x.Links));
        }

        public static Account ConvertDocLinetoAccount(string line)
        {
            var r = new DocLine(line);
            return r.End(new Account(r.Byte(), r.Text(), r.Text(), r.Text(), r.Dec(), r.Dec(), r.Date(), r.Text(), r.Files(), r.Links()));
        }

        public static bool CanConvertDocLinetoAccount(string line)
        {
            return Can(ConvertDocLinetoAccount, line);
        }
        #endregion

        #region Payee
        public static string PayeeToString(Payee x)
        {
            return Join(N(x.Number), T(x.Description), T(x.Web), T(x.Email), T(x.Address), T(x.Phone), T(x.Note), T(x.StrforBool),
                        Files(x.AttachedFiles), Links(x.Links));
        }

        public static Payee ConvertDocLinetoPayee(string line)
        {
            var r = new DocLine(line);
            return r.End(new Payee(r.Int(), r.Text(), r.Text(), r.Text(), r.Text(), r.Text(), r.Text(), r.Text(), r.Files(), r.Links()));
        }

        public static bool CanConvertDocLinetoPayee(string line)
        {
            return Can(ConvertDocLinetoPayee, line);
        }
        #endregion

        #region Limit
        public static string LimitToString(Limit x)
        {
            return Join(N(x.CatNumber), N(x.Lim), N(x.Currency));
        }

        public static Limit ConvertDocLinetoLimit(string line)
        {
            var r = new DocLine(line);
            return r.End(new Limit(r.Int(), r.Dec(), r.Byte()));
        }

        public static bool CanConvertDocLinetoLimit(string line)
        {
            return Can(ConvertDocLinetoLimit, line);
        }
        #endregion

        #region Transact
        public static string TransactToString(Transact x)
        {
            return Join(N(x.IE), T(x.Name), N(x.Price), D(x.Date), T(x.Category), T(x.SubCategory), T(x.Account), T(x.Note),
                        N(x.RTransNo), B(x.Remind), T(x.Payee), T(x.Spender), T(x.StrforBool), T(x.Tag1), T(x.Tag2), T(x.Tag3),
                        Files(x.AttachedFiles), Links(x.Links));
        }

        public static Transact ConvertDocLinetoTransact(string line)
        {
            var r = new DocLine(line);
            return r.End(r.Transact());
        }

        public static bool CanConvertDocLinetoTransact(string line)
        {
            return Can(ConvertDocLinetoTransact, line);
        }
        #endregion

        #region TransCat
        public static string TransCatToString(TransCat x)
        {
            return Join(N(x.CategoryType), N(x.Number), N(x.Parent), T(x.Name));
        }

        public static TransCat ConvertDocLinetoTransCat(string line)
        {
            var r = new DocLine(line);
            return r.End(new TransCat(r.Byte(), r.Int(), r.Int(), r.Text()));
        }

        public static bool CanConvertDocLinetoTransCat(string line)
        {
            return Can(ConvertDocLinetoTransCat, line);
        }
        #endregion

        #region Recurrence
        /// <summary>
        /// The recurrence's own fields are followed by its base transaction, written as
        /// TransactToString writes it.
        /// </summary>
        public static string RecurrenceToString(Recurrence x)
        {
            return Join(N(x.No), D(x.SDate), D(x.EDate), N(x.AllOccurrences), N(x.Occurrences), N(x.RPattern), N(x.TPattern),
                        B(x.H), B(x.K), B(x.Szer), B(x.C), B(x.P), B(x.Szom), B(x.V), N(x.No2), N(x.Day), N(x.Month),
                        TransactToString(x.BTrans));
        }

        public static Recurrence ConvertDocLinetoRecurrence(string line)
        {
            var r = new DocLine(line);
            return r.End(new Recurrence(r.Int(), r.Date(), r.Date(), r.Int(), r.Int(), r.Byte(), r.Byte(), r.Bool(), r.Bool(),
                                        r.Bool(), r.Bool(), r.Bool(), r.Bool(), r.Bool(), r.Byte(), r.Byte(), r.Byte(), r.Transact()));
        }

        public static bool CanConvertDocLinetoRecurrence(string line)
        {
            return Can(ConvertDocLinetoRecurrence, line);
        }
        #endregion

        #region Event
        public static string EventToString(Event x)
        {
            return Join(T(x.Subject), D(x.Date_Time), T(x.Category), N(x.Priority), T(x.Note), T(x.Where),
                        Files(x.AttachedFiles), Links(x.Links));
        }

        public static Event ConvertDocLinetoEvent(string line)
        {
            var r = new DocLine(line);
            return r.End(new Event(r.Text(), r.Date(), r.Text(), r.Byte(), r.Text(), r.Text(), r.Files(), r.Links()));
        }

        public static bool CanConvertDocLinetoEvent(string line)
        {
            return Can(ConvertDocLinetoEvent, line);
        }
        #endregion

        #region Event category
        public static string EventCatToString(string x)
        {
            return T(x);
        }

        public static string ConvertDocLinetoEventCat(string line)
        {
            var r = new DocLine(line);
            return r.End(r.Text());
        }

        public static bool CanConvertDocLinetoEventCat(string line)
        {
            return Can(ConvertDocLinetoEventCat, line);
        }
        #endregion
    }
}
