/*
 * Round-trips one sample of each record kind through DocIO's ToString and ConvertDocLineto pairs
 * and compares the results by reflection. It also checks that a line written under Polish
 * formatting reads back under US formatting, and that the CanConvert checks refuse malformed or
 * foreign lines. Files, Web and Trans build fresh fixtures for each call, with separator-like
 * characters and line breaks in their text, and AssertSame does the deep comparison. The culture
 * test changes the thread's culture, so it must restore it in finally or later tests on that
 * thread would run under en-US.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using obbevan;
using Xunit;

// The mobile document (.mmg): pfmain writes each record with DocIO.XToString and reads it back
// with CanConvertDocLinetoX / ConvertDocLinetoX. These tests take the same calls.
public class DocIOTests
{
    /// <summary>
    /// The path holds a semicolon and the description a CRLF, so the line format must carry both
    /// through unchanged for the round trip to compare equal.
    /// </summary>
    static ObservableCollection<AttachedFile> Files() =>
        new ObservableCollection<AttachedFile> { new AttachedFile(1, @"C:\a;b.pdf", "bill", "paid\r\nlate") };

    /// <summary>
    /// The URL holds ';' and '=', which the line format must keep intact, and the empty last field
    /// must come back as an empty string.
    /// </summary>
    static ObservableCollection<Links> Web() =>
        new ObservableCollection<Links> { new Links(2, "http://example.org/?a=1;b=2", "shop", "") };

    static Transact Trans(string note) =>
        new Transact(1, "Rent", 1234.56m, new DateTime(2024, 2, 29, 13, 45, 0), "Housing", "Flat", "Bank", note, 0, true,
                     "Landlord", "Me", "101", "t1", "", "t3", Files(), Web());

    // Compares every public property, lists item by item and nested records field by field.
    static void AssertSame(object expected, object actual)
    {
        // Strings are tested before IEnumerable because a string is also a sequence of chars and
        // would otherwise be compared char by char. A null expected value is compared directly
        // instead of being reflected on.
        if (expected is string || expected is ValueType || expected == null) { Assert.Equal(expected, actual); return; }
        if (expected is IEnumerable list)
        {
            var a = ((IEnumerable)actual).Cast<object>().ToList();
            var e = list.Cast<object>().ToList();
            Assert.Equal(e.Count, a.Count);
            for (int i = 0; i < e.Count; i++) AssertSame(e[i], a[i]);
            return;
        }
        // Only the expected object's type is reflected, so an actual of a different type with the
        // same property names still passes.
        foreach (var p in expected.GetType().GetProperties())
            AssertSame(p.GetValue(expected), p.GetValue(actual));
    }

    [Fact]
    public void ExportThenOpenGivesEveryRecordBack()
    {
        // A note holding a line break and the separator text itself.
        string note = "first line\r\nsecond " + MainWindow.Sep + " and " + MainWindow.NewLineReplacementText + ";";
        var trans = Trans(note);
        var rec = new Recurrence(7, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), 12, 3, 2, 1, true, false, true,
                                 false, true, false, true, 1, 15, 6, Trans(note));
        var ev = new Event("Dentist", new DateTime(2024, 3, 1, 9, 30, 0), "Health", 2, note, "Town", Files(), Web());
        var acc = new Account(3, "Bank", "EUR", note, 100.5m, -20m, new DateTime(2023, 12, 31), "1", Files(), Web());
        var pay = new Payee(12, "Landlord", "w", "e@x", "Street 1", "123", note, "0", Files(), Web());

        // Only the transaction line is run through its CanConvert check here; the other kinds are
        // converted directly.
        Assert.True(DocIO.CanConvertDocLinetoTransact(DocIO.TransactToString(trans)));
        AssertSame(trans, DocIO.ConvertDocLinetoTransact(DocIO.TransactToString(trans)));
        AssertSame(rec, DocIO.ConvertDocLinetoRecurrence(DocIO.RecurrenceToString(rec)));
        AssertSame(ev, DocIO.ConvertDocLinetoEvent(DocIO.EventToString(ev)));
        AssertSame(acc, DocIO.ConvertDocLinetoAccount(DocIO.AccountToString(acc)));
        AssertSame(pay, DocIO.ConvertDocLinetoPayee(DocIO.PayeeToString(pay)));
        var cur = new Currency(1, "Euro", "EUR", 2, 1, 1);
        AssertSame(cur, DocIO.ConvertDocLinetoCurrency(DocIO.CurrencyToString(cur)));
        var rate = new ExchangeRate("EUR", "USD", 1.0825m);
        AssertSame(rate, DocIO.ConvertDocLinetoExchangeRate(DocIO.ExchangeRateToString(rate)));
        var lim = new Limit(1001, 250.75m, 1);
        AssertSame(lim, DocIO.ConvertDocLinetoLimit(DocIO.LimitToString(lim)));
        var cat = new TransCat(1, 10001, 0, "Food; drinks");
        AssertSame(cat, DocIO.ConvertDocLinetoTransCat(DocIO.TransCatToString(cat)));
        Assert.Equal("Health", DocIO.ConvertDocLinetoEventCat(DocIO.EventCatToString("Health")));
        // Each record is one line of the file.
        Assert.DoesNotContain("\n", DocIO.TransactToString(trans));
    }

    [Fact]
    public void AFileWrittenUnderOneCultureReadsBackUnderAnother()
    {
        var saved = Thread.CurrentThread.CurrentCulture;
        try
        {
            // pl-PL writes numbers with a comma as the decimal separator, while en-US expects a
            // point. Reading the price as 1234.56 therefore shows the line does not depend on the
            // writer's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            string line = DocIO.TransactToString(Trans(""));
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            var back = DocIO.ConvertDocLinetoTransact(line);
            Assert.Equal(1234.56m, back.Price);
            Assert.Equal(new DateTime(2024, 2, 29, 13, 45, 0), back.Date);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = saved;
        }
    }

    [Fact]
    public void AMalformedLineIsSkippedNotRead()
    {
        string trans = DocIO.TransactToString(Trans("n"));
        // A garbage line, a truncated record, a record with a field too many, an unreadable number,
        // and a record of another section.
        Assert.False(DocIO.CanConvertDocLinetoTransact("garbage"));
        // Cutting at the last separator drops the final field, giving a record one field short.
        Assert.False(DocIO.CanConvertDocLinetoTransact(trans.Substring(0, trans.LastIndexOf(MainWindow.Sep))));
        Assert.False(DocIO.CanConvertDocLinetoTransact(trans + MainWindow.Sep + "x"));
        Assert.False(DocIO.CanConvertDocLinetoLimit("1001" + MainWindow.Sep + "abc" + MainWindow.Sep + "1"));
        Assert.False(DocIO.CanConvertDocLinetoCurrency(DocIO.ExchangeRateToString(new ExchangeRate("EUR", "USD", 1m))));
        Assert.False(DocIO.CanConvertDocLinetoRecurrence(trans));
    }
}
