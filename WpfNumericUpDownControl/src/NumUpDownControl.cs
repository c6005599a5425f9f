/*
 * A WPF numeric up-down control that keeps a decimal Value dependency property clamped between
 * Minimum and Maximum, shows it in the txtNum text box and steps it by Increment from two buttons.
 * Each SetValue runs OnCoerceValueProperty, and an actual change reaches OnValuePropertyChanged,
 * which copies the value into _currentValue, raises ValueChanged and rewrites the text through
 * UpdateEditText. Typing marks the text as a user edit, and ParseEditText commits it back into
 * Value on focus loss, a button click or a read of Value. BeginInit and EndInit suspend text
 * updates, and EndInit re-applies the range and refreshes the text.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Globalization;


namespace WpfNumericUpDownControl {
    public partial class NumUpDownControl : UserControl {

        #region Constants

        private const int DefaultDecimalPlaces = 0;
        private const bool DefaultHexadecimal = false;
        private const bool DefaultThousandsSeparator = false;
        private const int InvalidValue = -1;
        private const decimal DefaultIncrement = 1;
        private const decimal DefaultMaximum = 100;
        private const decimal DefaultMinimum = 0;
        /// <summary>
        /// Default of the Value dependency property; WPF doesn't call the change callback for a
        /// default, so the constructor seeds the text box with 0 itself.
        /// </summary>
        private static readonly decimal DefaultValue = new Decimal(0);
        #endregion

        #region Declarations

        private readonly EventHandler _onValueChanged;
        /// <summary>
        /// Coercion clamps to Minimum/Maximum and runs before the change callback, which mirrors
        /// the value into _currentValue and the text box.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(decimal),
                typeof(NumUpDownControl),
                new FrameworkPropertyMetadata(
                        DefaultValue,
                        new PropertyChangedCallback(OnValuePropertyChanged),
                        new CoerceValueCallback(OnCoerceValueProperty)
                        )
                );


        /// <summary>
        /// Set before UpdateEditText writes txtNum.Text; nothing reads or clears it.
        /// </summary>
        private bool _changingText;

        /// <summary>
        /// Copy of the last committed Value; Constrain callers, the step handlers and GetNumberText
        /// use it, avoiding the Value getter, which parses pending text first.
        /// </summary>
        private decimal _currentValue;

        /// <summary>
        /// Set by OnValuePropertyChanged so the next UpdateEditText rewrites the text even when the
        /// box is empty or a lone minus; UpdateEditText clears it.
        /// </summary>
        private bool _currentValueChanged;

        private int _decimalPlaces;

        private bool _hexadecimal;

        /// <summary>
        /// Between BeginInit and EndInit, UpdateEditText returns at once, so the text isn't
        /// reformatted while properties are set one by one.
        /// </summary>
        private bool _initializing;

        private decimal _increment = DefaultIncrement;

        /// <summary>
        /// With _minimum at 0, a fresh control accepts 0 to 100.
        /// </summary>
        private decimal _maximum = DefaultMaximum;

        private decimal _minimum;

        private bool _thousandsSeparator;

        /// <summary>
        /// True while the box holds typed text not yet committed; ParseEditText resets it in its
        /// finally block, even when parsing fails.
        /// </summary>
        private bool _userEdit;
        #endregion

        public NumUpDownControl() {
            // InitializeComponent creates txtNum and col1, which the next line and TextboxWidth
            // need.
            this.InitializeComponent();

            // Added to enable setting of value to zero
            txtNum.Text = "0";				
        }

        #region Events

        /// <summary>
        /// Occurs when the value in the up-down control changes.
        /// </summary>
        [Description("Occurs when the value in the up-down control changes.")]
        [DisplayName("ValueChanged")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Occurs when the numberic Up button is clicked.
        /// </summary>
        [DisplayName("NumericUpButtonClicked")]
        [Description("Occurs when the numberic Up button is clicked.")]
        public event RoutedEventHandler NumericUpButtonClicked;

        /// <summary>
        /// Occurs when the numberic Down button is clicked.
        /// </summary>
        [Description("Occurs when the numberic Down button is clicked.")]
        [DisplayName("NumericDownButtonClicked")]
        public event RoutedEventHandler NumericDownButtonClicked;

        /// <summary>
        /// Called from OnValuePropertyChanged after _currentValue is updated; a subclass can
        /// override it to react before or instead of ValueChanged handlers.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e) {
        if (this.ValueChanged != null) {
            this.ValueChanged(this, e);
        }
        }

        protected override void OnLostFocus(RoutedEventArgs e) {
        base.OnLostFocus(e);
        // Leaving the control commits typed text: UpdateEditText parses it, clamps it into Value
        // and reformats the box.
        if (this._userEdit) {
            this.UpdateEditText();
        }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes col1's Width directly; being a plain CLR property, it can't be bound or
        /// styled.
        /// </summary>
        [Description("Gets or sets the width for the numeric textbox.")]
        [DefaultValue("30*")]
        [DisplayName("Textbox Width")]
        public GridLength TextboxWidth
        {
        get
        {
            return col1.Width;
        }
        set
        {
            col1.Width = value;
        }
        }

        /// <summary>
        /// Indicates the amount to increment or decrement on each button click.
        /// </summary>
        [Description("Indicates the amount to increment or decrement on each button click.")]
        [DisplayName("Increment")]
        [DefaultValue(1)]
        public decimal Increment {
        get {
            return this._increment;
        }
        set {
            // Zero is accepted, which makes the buttons re-set the same value.
            if (value < 0) {
                throw new ArgumentOutOfRangeException("Increment", "Value of increment cannot be negative!");
            }

            this._increment = value;
        }
        }

        /// <summary>
        /// Indicates the maximum value for the numeric up-down control.
        /// </summary>
        [DefaultValue(10)]
        [Description("Indicates the maximum value for the numeric up-down control.")]
        [DisplayName("Maximum")]
        public decimal Maximum {
        get {
            return this._maximum;
        }
        set {
            // Lowering Maximum below Minimum drags Minimum down too, e.g. range 0..100 with
            // Maximum set to -5 becomes -5..-5; Value is then re-clamped because coercion doesn't
            // rerun by itself.
            this._maximum = value;
            if (this._minimum > this._maximum) {
                this._minimum = this._maximum;
            }

            this.Value = this.Constrain(this._currentValue);
        }
        }

        /// <summary>
        /// Indicates the minimum value for the numeric up-down control.
        /// </summary>
        [Description("Indicates the minimum value for the numeric up-down control.")]
        [DefaultValue(0)]
        [DisplayName("Minimum")]
        public decimal Minimum {
        get {
            return this._minimum;
        }
        set {
            // Raising Minimum above Maximum lifts Maximum to match, so the range never inverts.
            this._minimum = value;
            if (this._minimum > this._maximum) {
                this._maximum = value;
            }

            this.Value = this.Constrain(this._currentValue);
        }
        }

        /// <summary>
        /// Indicates whether the thousands separator will be inserted between every three decimal digits.
        /// </summary>
        [DisplayName("ThousandsSeparator")]
        [Description("Indicates whether the thousands separator will be inserted between every three decimal digits.")]
        [DefaultValue(false)]
        public bool ThousandsSeparator {
        get {
            return this._thousandsSeparator;
        }
        set {
            this._thousandsSeparator = value;
            this.UpdateEditText();
        }
        }

        /// <summary>
        /// The current value to use in the numeric up-down control.
        /// </summary>
        [DisplayName("Value")]
        [Description("The current value to use in the numeric up-down control.")]
        public decimal Value {
        get {
            // Pending typed text is committed first, so the caller sees the parsed, clamped text;
            // unparseable text leaves the value as it was. Bindings and GetValue bypass this
            // getter.
            if (this._userEdit) {
                this.ValidateEditText();
            }

            return (decimal)this.GetValue(ValueProperty);
        }
        set {
            this.SetValue(ValueProperty, value);
        }
        }

        /// <summary>
        /// Indicates the number of decimal places to display.
        /// </summary>
        [DisplayName("DecimalPlaces")]
        [Description("Indicates the number of decimal places to display.")]
        [DefaultValue(0)]
        public int DecimalPlaces {
        get {
            return this._decimalPlaces;
        }
        set {
            // The 0-99 range keeps the F or N format string built in GetNumberText within .NET's
            // precision limit.
            if (value < 0 || value > 99) {
                throw new ArgumentOutOfRangeException("DecimalPlaces", "InvalidBoundArgument; must be in range of 0-99.");
            }

            this._decimalPlaces = value;
            this.UpdateEditText();
        }
        }
        /// <summary>
        /// Indicates whether the numeric up-down should display its value in hexadecimal.
        /// </summary>
        [DisplayName("Hexadecimal")]
        [DefaultValue(false)]
        [Description("Indicates whether the numeric up-down should display its value in hexadecimal.")]
        public bool Hexadecimal {
        get {
            return this._hexadecimal;
        }
        set {
            // ParseEditText reads the same flag to switch to base-16 parsing.
            this._hexadecimal = value;
            this.UpdateEditText();
        }
        }
        #endregion

        #region Methods

        /// <summary>
        /// No nesting count is kept, so the first EndInit ends the suspension.
        /// </summary>
        public void BeginInit() {
        this._initializing = true;
        }

        /// <summary>
        /// Clamps against the current fields, e.g. 150 with 0..100 gives 100 and -3 gives 0.
        /// </summary>
        private decimal Constrain(decimal value) {
        if (value < this._minimum) {
            value = this._minimum;
        }

        if (value > this._maximum) {
            value = this._maximum;
        }

        return value;
        }

        public void EndInit() {
        this._initializing = false;
        // Re-applies a range that may have changed while suspended, then refreshes the text that
        // UpdateEditText skipped.
        this.Value = Constrain(this._currentValue);
        this.UpdateEditText();
        }

        /// <summary>
        /// Hex text goes through Int32 base 16, other text through decimal.Parse in the current
        /// culture, both clamped; e.g. hex "FF" is 255, then 100 under the default range. Any parse
        /// error is swallowed, leaving Value unchanged.
        /// </summary>
        protected void ParseEditText() {
        try {
            if (!String.IsNullOrEmpty(txtNum.Text)) {
                // skip a lone minus sign
                if (txtNum.Text.Length != 1 || txtNum.Text != "-") {  
                    if (this.Hexadecimal) {
                        this.Value = this.Constrain(
                                Convert.ToDecimal(
                                    Convert.ToInt32(txtNum.Text, 16)
                                ));
                    } else {
                        this.Value = this.Constrain(
                                decimal.Parse(txtNum.Text, CultureInfo.CurrentCulture)
                                );
                    }
                }
            }

        } catch {
        } finally {
            // Runs on success and failure, so each parse attempt ends the edit state.
            this._userEdit = false;
        }
        }

        protected void UpdateEditText() {
        if (this._initializing) {
            return;
        }

        // If user is editing, Parse the text to see if it is valid
        if (this._userEdit) {
            // Parsing sets Value, which can re-enter this method through OnValuePropertyChanged
            // before the box is rewritten below from _currentValue.
            this.ParseEditText();
        }

        // Unless Value just changed, an empty box or a lone minus is left in place so the user can
        // clear it or start a negative number.
        if (!this._currentValueChanged) {
            if ((string.IsNullOrEmpty(txtNum.Text)) 
                    || (txtNum.Text.Length == 1 && txtNum.Text == "-")) {
                return;
            }
        }

        this._currentValueChanged = false;
        this._changingText = true;
        // The written text equals GetNumberText(_currentValue), so TxtNumTextChanged doesn't mark
        // it as a user edit.
        txtNum.Text = this.GetNumberText(this._currentValue);
        }

        protected void ValidateEditText() {
        this.ParseEditText();
        // After ParseEditText the edit flag is false, so UpdateEditText only reformats.
        this.UpdateEditText();
        }

        private string GetNumberText(decimal num) {
        if (this.Hexadecimal) {
            // Truncates toward zero to Int64 and prints uppercase hex; negatives show in two's
            // complement, e.g. -1 becomes FFFFFFFFFFFFFFFF.
            return ((Int64)num).ToString("X", CultureInfo.InvariantCulture);
        }

        // F gives fixed digits, N adds group separators, e.g. 1234.5 with two places and
        // separators is "1,234.50" in en-US.
        return num.ToString((this.ThousandsSeparator ? "N" : "F") + this.DecimalPlaces, CultureInfo.CurrentCulture);
        }
        #endregion

        #region Events handlers
        private void CmdUpClick(object sender, RoutedEventArgs e) {
        // The Handled check stops a second run for the same routed click; subscribers of
        // NumericUpButtonClicked are notified but can't cancel the step, since Handled is only
        // checked before them.
        if (e.Handled) {
            return;
        }

        if (this.NumericUpButtonClicked != null) {
            this.NumericUpButtonClicked(sender, e);
        }

        e.Handled = true;
        // Typed text is committed first so the step starts from what the box shows.
        if (this._userEdit) {
            this.ParseEditText();
        }

        // E.g. 95 plus 10 with maximum 100 gives 100; overflow near decimal.MaxValue also lands on
        // Maximum.
        decimal newValue = this._currentValue;
        try {
            newValue += this.Increment;
            if (newValue > this._maximum) {
                newValue = this._maximum;
            }
        } catch (OverflowException) {
            newValue = this._maximum;
        }

        // Coercion clamps again and the change callback refreshes the text.
        this.Value = newValue;
        }

        /// <summary>
        /// Mirror of CmdUpClick clamping to Minimum, e.g. 3 minus 5 with minimum 0 gives 0.
        /// </summary>
        private void CmdDownClick(object sender, RoutedEventArgs e) {
        if (e.Handled) {
            return;
        }
        if (this.NumericDownButtonClicked != null) {
            this.NumericDownButtonClicked(sender, e);
        }

        e.Handled = true;

        if (this._userEdit) {
            this.ParseEditText();
        }

        decimal newValue = this._currentValue;
        try {
            newValue -= this.Increment;
            if (newValue < this._minimum) {
                newValue = this._minimum;
            }
        } catch (OverflowException) {
            newValue = this._minimum;
        }

        this.Value = newValue;
        }

        /// <summary>
        /// Takes care of text change of textbox: text that differs from the shown value is the
        /// user's edit, which ParseEditText commits on focus loss, a step click or a read of Value.
        /// </summary>
        private void TxtNumTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
        // Partial input such as "-", "1." or a first digit below Minimum survives as typed, and the
        // text that UpdateEditText writes is never parsed back.
        if (txtNum.Text != this.GetNumberText(this._currentValue)) {
            this._userEdit = true;
        }
        }

        #region Property Define Bodies

        /// <summary>
        /// Clamps values from XAML, bindings and code alike using Minimum and Maximum as they are
        /// now, which is why their setters re-set Value.
        /// </summary>
        private static object OnCoerceValueProperty(
                DependencyObject sender,
                object basevalue) {

        NumUpDownControl numUpDownCtrl = sender as NumUpDownControl;
        if (numUpDownCtrl == null) {
            return basevalue;
        }

        if ((decimal)basevalue < numUpDownCtrl.Minimum) {
            basevalue = numUpDownCtrl.Minimum;
        }

        if ((decimal)basevalue > numUpDownCtrl.Maximum) {
            basevalue = numUpDownCtrl.Maximum;
        }

        return basevalue;
        }

        /// <summary>
        /// WPF skips this when the coerced value equals the old one, so ValueChanged and the text
        /// refresh follow only real changes.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject sender,
                DependencyPropertyChangedEventArgs e) {

        NumUpDownControl numUpDownCtrl = sender as NumUpDownControl;

        numUpDownCtrl._currentValue = (decimal)e.NewValue;
        numUpDownCtrl.OnValueChanged(EventArgs.Empty);

        // update text upon change of value
        numUpDownCtrl._currentValueChanged = true;
        numUpDownCtrl.UpdateEditText();
        }

        #endregion Property Define Bodies

        #endregion Events handlers
    }

}
