/*
 * Small UserControl that exposes a prompt string, defaulting to "Value", and an editable text
 * value, defaulting to empty.
 */
using System.Data.Common;

using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls
{
    public partial class InlineTextBox
        : UserControl
    {
        public static readonly DependencyProperty PromptProperty =
                DependencyProperty.Register(nameof(Prompt), typeof(string), typeof(InlineTextBox),
                    new FrameworkPropertyMetadata("Value"));

        /// <summary>
        /// A binding on Text that gives no Mode writes edits back to its source.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
                DependencyProperty.Register(nameof(Text), typeof(string), typeof(InlineTextBox),
                    new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));



        public string Prompt
        {
            get => (string)GetValue(PromptProperty);
            set => SetValue(PromptProperty, value);
        }

        /// <summary>
        /// Typed as nullable because a binding or caller can still assign null despite the empty
        /// default.
        /// </summary>
        public string? Text
        {
            get => (string?)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }



        public InlineTextBox()
        {
            InitializeComponent();
        }
    }
}
