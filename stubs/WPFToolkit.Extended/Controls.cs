// Stand-in for WPFToolkit.Extended, which the package registry here does not serve:
// only the members that obbevan calls. The up-downs are text boxes that parse and clamp what is typed;
// CalculatorUpDown adds a calculator drop-down, and Calculator is a small working calculator.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/toolkit/extended", "Microsoft.Windows.Controls")]

namespace Microsoft.Windows.Controls
{
    /// <summary>
    /// The toolkit's up-downs have spinner buttons and step Value with the arrow keys and the mouse
    /// wheel; this stub has none of that, so Value changes only through typed text or code.
    /// </summary>
    public abstract class UpDownBase<T> : TextBox where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        private bool updatingText;

        public T? Value { get { return (T?)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public T? Minimum { get; set; }
        public T? Maximum { get; set; }
        public string FormatString { get; set; }
        /// <summary>
        /// In this stub IsOpen is a plain property that opens nothing, so DateTimePicker shows no
        /// drop-down calendar, unlike the toolkit's, which opens one when IsOpen is true.
        /// </summary>
        public bool IsOpen { get; set; }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected abstract bool TryParse(string text, out T value);

        /// <summary>True when text that does not parse keeps the last valid value instead of clearing it.</summary>
        protected virtual bool KeepsValueOnBadText { get { return false; } }

        protected virtual string Format(T value)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:" + FormatString + "}", value);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var upDown = (UpDownBase<T>)d;
            if (baseValue == null) return null;
            T value = (T)baseValue;
            if (upDown.Minimum.HasValue && value.CompareTo(upDown.Minimum.Value) < 0) value = upDown.Minimum.Value;
            if (upDown.Maximum.HasValue && value.CompareTo(upDown.Maximum.Value) > 0) value = upDown.Maximum.Value;
            return value;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (UpDownBase<T>)d;
            if (!upDown.updatingText)
            {
                upDown.updatingText = true;
                upDown.Text = upDown.Value.HasValue ? upDown.Format(upDown.Value.Value) : "";
                upDown.updatingText = false;
            }
            upDown.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (updatingText) return;
            T parsed;
            updatingText = true;
            if (TryParse(Text, out parsed)) Value = parsed;
            else if (!KeepsValueOnBadText) Value = null;
            updatingText = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            Text = Value.HasValue ? Format(Value.Value) : "";
        }
    }

    public class IntegerUpDown : UpDownBase<int>
    {
        protected override bool TryParse(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }
    }

    /// <summary>
    /// While IsOpen, a calculator drop-down under the box takes the typed characters (so the operator
    /// key that opened it reaches the calculator, not the text) and Backspace; Enter or = puts the
    /// result in Value and closes it, Escape (or leaving the box) closes it and keeps Value. Those
    /// keys are marked handled here, before the box's own PreviewKeyDown handlers run.
    /// </summary>
    public class CalculatorUpDown : UpDownBase<decimal>
    {
        private readonly Calculator calculator = new Calculator { Focusable = false };
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public CalculatorUpDown()
        {
            popup.PlacementTarget = this;
            popup.Child = new Border { Child = calculator, Background = SystemColors.ControlBrush, BorderBrush = SystemColors.ControlDarkBrush, BorderThickness = new Thickness(1) };
            calculator.Computed += delegate { Value = calculator.Current; IsOpen = false; };
        }

        /// <summary>What the calculator drop-down shows; setting it starts the calculator from that number.</summary>
        public string DisplayText
        {
            get { return calculator.DisplayText; }
            set { calculator.Start(value); }
        }

        public new bool IsOpen
        {
            get { return popup.IsOpen; }
            set
            {
                if (value && !popup.IsOpen) calculator.Start(Value.ToString());
                popup.IsOpen = value;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (!IsOpen) return;
            if (e.Key == Key.Enter) { calculator.Press("="); e.Handled = true; }
            else if (e.Key == Key.Escape) { IsOpen = false; e.Handled = true; }
            else if (e.Key == Key.Back) { calculator.Press("B"); e.Handled = true; }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (IsOpen)
            {
                calculator.Type(e.Text);
                e.Handled = true;
                return;
            }
            base.OnPreviewTextInput(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (IsOpen && !IsKeyboardFocusWithin) IsOpen = false;
        }

        protected override bool TryParse(string text, out decimal value)
        {
            return decimal.TryParse(text, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out value);
        }
    }

    public class DateTimePicker : UpDownBase<DateTime>
    {
        protected override bool KeepsValueOnBadText { get { return true; } }

        protected override bool TryParse(string text, out DateTime value)
        {
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value);
        }

        protected override string Format(DateTime value)
        {
            return value.ToString(string.IsNullOrEmpty(FormatString) ? "g" : FormatString, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// A display and keys for digits, decimal point, + - * /, =, C, backspace and memory (MC, MR, M+, M-
    /// on Memory). With focus it takes the same from the keyboard: typed digits and operators, Enter
    /// for =, Escape for C, Backspace.
    /// </summary>
    public class Calculator : ContentControl
    {
        public static readonly DependencyProperty MemoryProperty = DependencyProperty.Register("Memory", typeof(decimal), typeof(Calculator));

        public decimal Memory { get { return (decimal)GetValue(MemoryProperty); } set { SetValue(MemoryProperty, value); } }

        /// <summary>Raised by = (or Enter); CalculatorUpDown takes Current as its value.</summary>
        internal event EventHandler Computed;

        private readonly TextBlock display = new TextBlock { FontSize = 18, TextAlignment = TextAlignment.Right, MinWidth = 150 };
        private string text = "0";      // the number shown, in the current culture
        private bool startNew = true;   // the next digit starts a new number
        private decimal left;           // the left operand of the pending operator
        private char op;                // the pending operator, '\0' when none
        private bool error;             // the last operation divided by zero or overflowed

        public Calculator()
        {
            var grid = new Grid();
            for (int i = 0; i < 4; i++) grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < 7; i++) grid.RowDefinitions.Add(new RowDefinition());
            var screen = new Border { Child = display, Margin = new Thickness(2), Padding = new Thickness(4, 2, 4, 2), BorderThickness = new Thickness(1),
                BorderBrush = SystemColors.ControlDarkBrush, Background = SystemColors.WindowBrush };
            Grid.SetColumnSpan(screen, 4);
            grid.Children.Add(screen);
            AddKey(grid, "MC", "MC", 1, 0); AddKey(grid, "MR", "MR", 1, 1); AddKey(grid, "M+", "M+", 1, 2); AddKey(grid, "M-", "M-", 1, 3);
            AddKey(grid, "C", "C", 2, 0); AddKey(grid, "\u2190", "B", 2, 1); AddKey(grid, "\u00F7", "/", 2, 2); AddKey(grid, "\u00D7", "*", 2, 3);
            AddKey(grid, "7", "7", 3, 0); AddKey(grid, "8", "8", 3, 1); AddKey(grid, "9", "9", 3, 2); AddKey(grid, "\u2212", "-", 3, 3);
            AddKey(grid, "4", "4", 4, 0); AddKey(grid, "5", "5", 4, 1); AddKey(grid, "6", "6", 4, 2); AddKey(grid, "+", "+", 4, 3);
            AddKey(grid, "1", "1", 5, 0); AddKey(grid, "2", "2", 5, 1); AddKey(grid, "3", "3", 5, 2); AddKey(grid, "=", "=", 5, 3, 1, 2);
            AddKey(grid, "0", "0", 6, 0, 2); AddKey(grid, Separator, ".", 6, 2);
            Content = grid;
            Show();
        }

        private static string Separator { get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; } }

        /// <summary>The number shown.</summary>
        internal decimal Current { get { return decimal.Parse(text, NumberStyles.Number, CultureInfo.CurrentCulture); } }

        internal string DisplayText { get { return display.Text; } }

        private void AddKey(Grid grid, string label, string key, int row, int column, int columnSpan = 1, int rowSpan = 1)
        {
            var button = new Button { Content = label, Focusable = false, MinWidth = 36, MinHeight = 28, Margin = new Thickness(2) };
            button.Click += delegate { Press(key); };
            Grid.SetRow(button, row);
            Grid.SetColumn(button, column);
            Grid.SetColumnSpan(button, columnSpan);
            Grid.SetRowSpan(button, rowSpan);
            grid.Children.Add(button);
        }

        /// <summary>Clears the calculation and shows the given number (0 when it does not parse).</summary>
        internal void Start(string number)
        {
            decimal parsed;
            Press("C");
            if (decimal.TryParse(number, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out parsed)) text = Format(parsed);
            Show();
        }

        /// <summary>Presses the keys for typed characters: digits, '.' or ',' (decimal point), + - * / and =.</summary>
        internal void Type(string typed)
        {
            foreach (char c in typed)
            {
                if (c >= '0' && c <= '9' || "+-*/=".IndexOf(c) >= 0) Press(c.ToString());
                else if (c == '.' || c == ',' || Separator.IndexOf(c) >= 0) Press(".");
            }
        }

        /// <summary>Presses one key: a digit, ".", "+", "-", "*", "/", "=", "C", "B" (backspace), "MC", "MR", "M+" or "M-".</summary>
        internal void Press(string key)
        {
            // After an error only a new number or C goes on.
            if (error && key != "C" && key != "." && !char.IsDigit(key[0])) return;
            error = false;
            try
            {
                switch (key)
                {
                    case "C": text = "0"; startNew = true; left = 0; op = '\0'; break;
                    case "B":
                        if (!startNew) text = text.Length > 1 ? text.Substring(0, text.Length - 1) : "0";
                        if (text == CultureInfo.CurrentCulture.NumberFormat.NegativeSign) text = "0";
                        break;
                    case ".":
                        if (startNew) { text = "0"; startNew = false; }
                        if (!text.Contains(Separator)) text += Separator;
                        break;
                    case "+": case "-": case "*": case "/":
                        if (op != '\0' && !startNew) left = Apply(left, op, Current);
                        else if (op == '\0') left = Current;
                        op = key[0];
                        text = Format(left);
                        startNew = true;
                        break;
                    case "=":
                        if (op != '\0')
                        {
                            if (!startNew) left = Apply(left, op, Current);
                            text = Format(left);
                            op = '\0';
                        }
                        startNew = true;
                        Show();
                        if (Computed != null) Computed(this, EventArgs.Empty);
                        return;
                    case "MC": Memory = 0; startNew = true; break;
                    case "MR": text = Format(Memory); startNew = true; break;
                    case "M+": Memory += Current; startNew = true; break;
                    case "M-": Memory -= Current; startNew = true; break;
                    default:
                        if (startNew || text == "0") text = key;
                        else if (text.Length < 28) text += key;
                        startNew = false;
                        break;
                }
            }
            catch (ArithmeticException)
            {
                Press("C");
                error = true;
            }
            Show();
        }

        private static decimal Apply(decimal a, char operation, decimal b)
        {
            switch (operation)
            {
                case '+': return a + b;
                case '-': return a - b;
                case '*': return a * b;
                default: return a / b;
            }
        }

        private static string Format(decimal value)
        {
            return value.ToString("0.############################", CultureInfo.CurrentCulture);
        }

        private void Show()
        {
            display.Text = error ? "Error" : text;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            if (e.Key == Key.Enter) Press("=");
            else if (e.Key == Key.Escape) Press("C");
            else if (e.Key == Key.Back) Press("B");
            else return;
            e.Handled = true;
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            Type(e.Text);
            e.Handled = true;
        }
    }

    /// <summary>
    /// A button with an arrow part beside its content: a click on the content raises Click, the arrow
    /// (or a right click, or IsOpen) opens the drop-down content in a popup below it.
    /// </summary>
    public class SplitButton : Button
    {
        private static readonly ControlTemplate PartsTemplate = MakeTemplate();
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public SplitButton()
        {
            popup.PlacementTarget = this;
            Template = PartsTemplate;
        }

        private static ControlTemplate MakeTemplate()
        {
            var arrow = new FrameworkElementFactory(typeof(Button), "PART_Arrow");
            arrow.SetValue(DockPanel.DockProperty, Dock.Right);
            arrow.SetValue(FocusableProperty, false);
            arrow.SetValue(FontSizeProperty, 8.0);
            arrow.SetValue(PaddingProperty, new Thickness(4, 0, 4, 0));
            arrow.SetValue(ContentProperty, "\u25BC");
            var content = new FrameworkElementFactory(typeof(Button), "PART_Content");
            content.SetValue(FocusableProperty, false);
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { RelativeSource = RelativeSource.TemplatedParent });
            content.AppendChild(presenter);
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(arrow);
            panel.AppendChild(content);
            return new ControlTemplate(typeof(SplitButton)) { VisualTree = panel };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The parts' own Click is stopped here so that only the SplitButton's Click reaches the callers.
            var content = GetTemplateChild("PART_Content") as ButtonBase;
            if (content != null) content.Click += (s, e) => { e.Handled = true; OnClick(); };
            var arrow = GetTemplateChild("PART_Arrow") as ButtonBase;
            if (arrow != null) arrow.Click += (s, e) => { e.Handled = true; IsOpen = !IsOpen; };
        }

        public object DropDownContent { get; set; }

        public bool IsOpen
        {
            get { return popup.IsOpen; }
            set
            {
                popup.Child = DropDownContent as UIElement;
                popup.IsOpen = value;
            }
        }

        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            IsOpen = !IsOpen;
            e.Handled = true;
        }
    }

    public class DropDownButton : SplitButton
    {
        protected override void OnClick()
        {
            IsOpen = !IsOpen;
        }
    }

    /// <summary>
    /// This stub passes the call straight to the WPF system message box, unlike the toolkit's
    /// MessageBox, which is its own styleable window.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}
