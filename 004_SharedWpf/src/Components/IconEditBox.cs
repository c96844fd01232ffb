/*
 * A text box whose template can supply an icon button and a clear button, each of which runs a
 * bound command with ClickCommandParameter when clicked. OnApplyTemplate looks these parts up by
 * name and skips any that are missing. The observable ClearVisibility is recalculated from Text
 * when the template is applied and again after each text change once the template exists, so the
 * template can bind to it and show the clear button only while there is text. When the box is
 * read-only, its content host is kept from taking keyboard focus.
 */
namespace Shared.Wpf.Components
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CommunityToolkit.Mvvm.ComponentModel;

    [ObservableObject]
    public partial class IconEditBox : TextBox
    {
        public static readonly DependencyProperty ClickCommandParameterProperty = DependencyProperty.Register(
            nameof(ClickCommandParameter),
            typeof(object),
            typeof(IconEditBox),
            new PropertyMetadata(null));

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon),
            typeof(object),
            typeof(IconEditBox),
            new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 22, as does IconWidth. AffectsRender redraws the control when the value
        /// changes, and ValidateDimension rejects values that are not allowed.
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty = DependencyProperty.Register(
            nameof(IconHeight),
            typeof(double),
            typeof(IconEditBox),
            new FrameworkPropertyMetadata(22d, FrameworkPropertyMetadataOptions.AffectsRender),
            ValidateDimension);

        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            nameof(IconWidth),
            typeof(double),
            typeof(IconEditBox),
            new FrameworkPropertyMetadata(22d, FrameworkPropertyMetadataOptions.AffectsRender),
            ValidateDimension);

        public static readonly DependencyProperty IconClickProperty = DependencyProperty.Register(
            nameof(IconClick),
            typeof(ICommand),
            typeof(IconEditBox),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ClearClickProperty = DependencyProperty.Register(
            nameof(ClearClick),
            typeof(ICommand),
            typeof(IconEditBox),
            new PropertyMetadata(null));

        /// <summary>
        /// The generator turns this field into a ClearVisibility property that raises
        /// PropertyChanged. It starts collapsed because a new box has no text.
        /// </summary>
        [ObservableProperty]
        private Visibility clearVisibility = Visibility.Collapsed;

        public object? Icon
        {
            get => this.GetValue(IconProperty);
            set => this.SetValue(IconProperty, value);
        }

        public double IconWidth
        {
            get => (double)this.GetValue(IconWidthProperty);
            set => this.SetValue(IconWidthProperty, value);
        }

        public double IconHeight
        {
            get => (double)this.GetValue(IconHeightProperty);
            set => this.SetValue(IconHeightProperty, value);
        }

        static IconEditBox()
        {
            // Makes the default style lookup use this type's own key, so the themed template that
            // defines the named parts is applied instead of the plain TextBox one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconEditBox), new FrameworkPropertyMetadata(typeof(IconEditBox)));
        }

        public IconEditBox()
        {
            this.TextChanged += this.OnTextChanged;
        }

        public object ClickCommandParameter
        {
            get => this.GetValue(ClickCommandParameterProperty);
            set => this.SetValue(ClickCommandParameterProperty, value);
        }

        public ICommand? IconClick
        {
            get => (ICommand?)this.GetValue(IconClickProperty);
            set => this.SetValue(IconClickProperty, value);
        }

        public ICommand? ClearClick
        {
            get => (ICommand?)this.GetValue(ClearClickProperty);
            set => this.SetValue(ClearClickProperty, value);
        }

        private static bool ValidateDimension(object value)
        {
            // For example, 22 and 0 pass, while -1 and PositiveInfinity fail. NaN also fails,
            // because NaN >= 0 is false.
            var dim = (double)value;
            return dim >= 0d && !double.IsInfinity(dim);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A part that is missing, or that is not a Button, leaves its click unwired, and the
            // matching command can then only run through the protected Execute methods.
            if (this.GetTemplateChild("ClearButton") is Button clearButton)
            {
                clearButton.Click += this.ClearButton_Click;
            }

            if (this.GetTemplateChild("IconButton") is Button iconButton)
            {
                iconButton.Click += this.IconButton_Click;
            }

            if (this.GetTemplateChild("PART_ContentHost") is ScrollViewer scrollViewer)
            {
                scrollViewer.PreviewGotKeyboardFocus += this.ScrollViewer_PreviewGotKeyboardFocus;
            }

            // Needed because OnTextChanged ignores any text set before the template existed. For
            // example, Text set in XAML would otherwise leave the clear button collapsed.
            this.ClearVisibility = string.IsNullOrEmpty(this.Text) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ScrollViewer_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Editable boxes keep normal focus behaviour. Only read-only ones are changed below.
            if (!this.IsReadOnly)
            {
                return;
            }

            if (sender is not ScrollViewer scrollViewer)
            {
                return;
            }

            // Marking the event handled cancels this focus move. Turning off Focusable and
            // IsTabStop keeps the host from taking focus on later attempts as well.
            e.Handled = true;
            scrollViewer.Focusable = false;
            scrollViewer.IsTabStop = false;
        }

        private void IconButton_Click(object sender, RoutedEventArgs e)
        {
            this.ExecuteIconClickCommand();
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            this.ExecuteClearClickCommand();
        }

        /// <summary>
        /// Nothing runs when no command is bound or when CanExecute returns false. The icon and
        /// clear commands both receive the same ClickCommandParameter.
        /// </summary>
        protected void ExecuteIconClickCommand()
        {
            if (this.IconClick != null && this.IconClick.CanExecute(this.ClickCommandParameter))
            {
                this.IconClick.Execute(this.ClickCommandParameter);
            }
        }

        protected void ExecuteClearClickCommand()
        {
            if (this.ClearClick != null && this.ClearClick.CanExecute(this.ClickCommandParameter))
            {
                this.ClearClick.Execute(this.ClickCommandParameter);
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Until the template is applied, ClearButton is absent and this change is skipped.
            // OnApplyTemplate then brings the visibility up to date.
            if (this.GetTemplateChild("ClearButton") is not Button)
            {
                return;
            }

            this.ClearVisibility = string.IsNullOrEmpty(this.Text) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
