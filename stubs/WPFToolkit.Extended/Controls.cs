// Stand-in for WPFToolkit.Extended, which the package registry here does not serve:
// only the members that obbevan calls. The up-downs are text boxes that parse and clamp what is typed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/toolkit/extended", "Microsoft.Windows.Controls")]

namespace Microsoft.Windows.Controls
{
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
        public bool IsOpen { get; set; }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected abstract bool TryParse(string text, out T value);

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
            Value = TryParse(Text, out parsed) ? parsed : (T?)null;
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

    public class CalculatorUpDown : UpDownBase<decimal>
    {
        /// <summary>What the calculator drop-down shows; closing it (IsOpen = false) takes a number it holds as the value.</summary>
        public string DisplayText { get; set; }

        public new bool IsOpen
        {
            get { return base.IsOpen; }
            set
            {
                decimal typed;
                if (base.IsOpen && !value && DisplayText != null && decimal.TryParse(DisplayText, NumberStyles.Number, CultureInfo.CurrentCulture, out typed))
                    Value = typed;
                base.IsOpen = value;
            }
        }

        protected override bool TryParse(string text, out decimal value)
        {
            return decimal.TryParse(text, NumberStyles.Number | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture, out value);
        }
    }

    public class DateTimePicker : UpDownBase<DateTime>
    {
        protected override bool TryParse(string text, out DateTime value)
        {
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value);
        }

        protected override string Format(DateTime value)
        {
            return value.ToString(string.IsNullOrEmpty(FormatString) ? "g" : FormatString, CultureInfo.CurrentCulture);
        }
    }

    public class Calculator : Control
    {
        public static readonly DependencyProperty MemoryProperty = DependencyProperty.Register("Memory", typeof(decimal), typeof(Calculator));

        public decimal Memory { get { return (decimal)GetValue(MemoryProperty); } set { SetValue(MemoryProperty, value); } }
    }

    /// <summary>A button whose drop-down content opens in a popup below it (right click, or IsOpen).</summary>
    public class SplitButton : Button
    {
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public SplitButton()
        {
            popup.PlacementTarget = this;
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

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}
