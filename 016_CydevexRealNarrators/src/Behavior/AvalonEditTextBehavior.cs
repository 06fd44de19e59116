/*
 * Connects AvalonEdit TextEditor instances with the rest of the program in two directions.
 * AvalonEditTextBehavior publishes the caret position and the current selection as StringSegment
 * properties for bindings, refreshing them on every caret or selection event. EditMessageService
 * is a static hub: callers Raise a request carrying a message or a message-building function, a
 * context number and an IInputMethod. Every attached AvalonEditEditMessageBehavior receives each
 * request, skips those whose context differs from its own, and applies the rest on the editor's
 * dispatcher before focusing the editor. A separate Append event carries plain text with a null
 * sender.
 */
using ICSharpCode.AvalonEdit;
using Microsoft.Xaml.Behaviors;
using NLog;
using Cydevex.RealNarrators.Tags;
using System;
using System.Windows;

namespace Cydevex.RealNarrators.Behavior
{
    public class AvalonEditTextBehavior : Behavior<TextEditor>
    {
        #region Caret DependencyProperty

        /// <summary>
        /// Stays null until the caret first moves.
        /// </summary>
        public static readonly DependencyProperty CaretTextProperty =
            DependencyProperty.Register("CaretText", typeof(StringSegment), typeof(AvalonEditTextBehavior),
                new PropertyMetadata(null));

        public StringSegment CaretText
        {
            get => (StringSegment)GetValue(CaretTextProperty);
            set => SetValue(CaretTextProperty, value);
        }
        #endregion

        #region Selection DependencyProperty

        /// <summary>
        /// True exactly when the last selection change left a non-empty selection.
        /// </summary>
        public static readonly DependencyProperty IsSelectiongProperty =
            DependencyProperty.Register("IsSelectiong", typeof(bool), typeof(AvalonEditTextBehavior),
                new PropertyMetadata(false));
        public bool IsSelectiong
        {
            get => (bool)GetValue(IsSelectiongProperty);
            set => SetValue(IsSelectiongProperty, value);
        }

        #endregion

        #region SelectionText DependencyProperty

        public static readonly DependencyProperty SelectionTextProperty =
            DependencyProperty.Register("SelectionText", typeof(StringSegment), typeof(AvalonEditTextBehavior),
                new PropertyMetadata(null));

        public StringSegment SelectionText
        {
            get => (StringSegment)GetValue(SelectionTextProperty);
            set => SetValue(SelectionTextProperty, value);
        }

        #endregion

        #region Behavior

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.TextArea.Caret.PositionChanged += CaretOnPositionChanged;
            AssociatedObject.TextArea.SelectionChanged += TextAreaOnSelectionChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.TextArea.Caret.PositionChanged -= CaretOnPositionChanged;
            AssociatedObject.TextArea.SelectionChanged -= TextAreaOnSelectionChanged;
            base.OnDetaching();
        }

        #endregion

        private void CaretOnPositionChanged(object sender, EventArgs e)
        {
            // Rebuilt from the full text and the caret offset on every move, so bindings see a new
            // segment each time.
            CaretText = new StringSegment(AssociatedObject.Text, AssociatedObject.CaretOffset);
        }

        private void TextAreaOnSelectionChanged(object sender, EventArgs e)
        {
            // Set before SelectionText, so anything reacting to the SelectionText change already
            // sees the matching flag.
            IsSelectiong = AssociatedObject.SelectionLength > 0;
            // An empty selection still produces a segment, built with length 0.
            SelectionText = new StringSegment(AssociatedObject.Text, AssociatedObject.SelectionStart, AssociatedObject.SelectionLength);
        }
    }

    /// <summary>
    /// Helper Attached Property
    /// </summary>
    internal static class AvalonEditContext
    {
        /// <summary>
        /// Registered as an attached property, so any DependencyObject can carry a context number,
        /// which reads -1 when unset.
        /// </summary>
        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.RegisterAttached("Context", typeof(int), typeof(AvalonEditContext),
                new FrameworkPropertyMetadata(-1));
        public static void SetContext(DependencyObject element, int value)
        {
            element.SetValue(ContextProperty, value);
        }
        public static int GetContext(DependencyObject element)
        {
            return (int)element.GetValue(ContextProperty);
        }
    }

    /// <summary>
    /// 入力依頼をすべて処理するビヘイビア
    /// </summary>
    internal class AvalonEditEditMessageBehavior : Behavior<TextEditor>
    {
        /// <summary>
        /// The context number this editor answers to. Requests raised with any other number are
        /// skipped. Defaults to 0.
        /// </summary>
        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.Register("Context", typeof(int), typeof(AvalonEditEditMessageBehavior),
                new PropertyMetadata(0));

        public int Context
        {
            get { return (int)GetValue(ContextProperty); }
            set { SetValue(ContextProperty, value); }
        }

        private readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        protected override void OnAttached()
        {
            base.OnAttached();
            // The static delegates keep a reference to this behavior until OnDetaching removes
            // both handlers.
            EditMessageService.Input += Input;
            EditMessageService.InputProvider += InputProvider;
        }

        protected override void OnDetaching()
        {
            EditMessageService.InputProvider -= InputProvider;
            EditMessageService.Input -= Input;
            base.OnDetaching();
        }

        private void Input(object sender, EditMessageEventArgs e)
        {
            // Every attached behavior receives every request, and this comparison is what routes a
            // request to a single editor.
            if (e.Context != Context)
            {
                _logger.Trace($"Context unmatch. Skip: {e}");
                return;
            }

            _logger.Trace($"Inputting message: {e}");
            // Dispatcher.Invoke runs the edit on the editor's thread and waits for it, so the
            // raising call returns only after the input has been applied.
            AssociatedObject.Dispatcher.Invoke(() =>
            {
                e.InputMethod.Input(e.Message, AssociatedObject);
                AssociatedObject.Focus();
            });
        }

        private void InputProvider(object sender, EditMessageProviderEventArgs e)
        {
            if (e.Context != Context)
            {
                _logger.Trace($"Context unmatch. Skip: {e}");
                return;
            }

            _logger.Trace($"Inputting message: {e}");
            AssociatedObject.Dispatcher.Invoke(() =>
            {
                // The provider receives the currently selected text, which is empty when nothing
                // is selected. Its result is what gets input, as Raise arranges for range tags.
                var s = e.MessageProvider.Invoke(AssociatedObject.SelectedText);
                _logger.Trace($"Provider message: {e}");
                e.InputMethod.Input(s, AssociatedObject);
                AssociatedObject.Focus();
            });
        }
    }

    /// <summary>
    /// EditMessageテキストエリアへの入力要求のEventArgs
    /// </summary>
    internal class EditMessageEventArgs : EventArgs
    {
        public EditMessageEventArgs(string message, int context, IInputMethod inputMethod)
        {
            Message = message;
            Context = context;
            InputMethod = inputMethod;
        }

        /// <summary>
        /// テキストエリアに入力するメッセージ
        /// </summary>
        public string Message { get; }
        /// <summary>
        /// 入力先のコンテキスト
        /// </summary>
        public int Context { get; }
        /// <summary>
        /// 入力を行うメソッド
        /// </summary>
        public IInputMethod InputMethod { get; }
    }
    /// <summary>
    /// EditMessageテキストエリアへの入力要求(Providerメソッドによるメッセージ生成)のEventArgs
    /// </summary>
    internal class EditMessageProviderEventArgs : EventArgs
    {
        public EditMessageProviderEventArgs(Func<string,string> messageProvider, int context, IInputMethod inputMethod)
        {
            MessageProvider = messageProvider;
            Context = context;
            InputMethod = inputMethod;
        }

        /// <summary>
        /// テキストエリアに直前に入力していた文字列を受け取ってメッセージを返すメソッド
        /// </summary>
        public Func<string, string> MessageProvider { get; }
        /// <summary>
        /// 入力先のコンテキスト
        /// </summary>
        public int Context { get; }
        /// <summary>
        /// 入力を行うメソッド
        /// </summary>
        public IInputMethod InputMethod { get; }
    }

    internal static class EditMessageService
    {
        /// <summary>
        /// Declared as plain delegate fields. Behaviors add their handlers with += and remove them
        /// with -=.
        /// </summary>
        public static EventHandler<EditMessageEventArgs> Input;
        public static EventHandler<EditMessageProviderEventArgs> InputProvider;

        /// <summary>
        /// Static hub for text to append; sender is always null.
        /// </summary>
        public static event EventHandler<string> Append;

        public static void RaiseAppend(string text)
        {
            // Forwards to OnInput, which raises Append. The Input field is not involved.
            OnInput(text);
        }

        private static void OnInput(string e)
        {
            // With no subscribers the text is dropped.
            Append?.Invoke(null, e);
        }

        public static void Raise(string message, int context, IInputMethod method)
        {
            // When no behavior is attached, the request is discarded without error.
            Input?.Invoke(null, new EditMessageEventArgs(message, context, method));
        }

        public static void Raise(IVoiceTag tag, VoiceTagValue value, int context, IInputMethod method)
        {
            // Range tags take the provider path so that their text is built from the editor's
            // selection at input time. All other tags produce their text immediately.
            if (tag.Type == TagType.Range)
            {
                // A tag typed as Range that does not implement IVoiceTagRange falls through to the
                // plain-text path.
                if (tag is IVoiceTagRange range)
                {
                    // The lambda captures range and value. It runs later on the editor's thread,
                    // with the selected text passed in as s.
                    Raise(s => range.GetText(value, s), context, method);
                    return;
                }
            }
            Raise(tag.GetText(value), context, method);
        }

        public static void Raise(Func<string,string> messageProvider, int context, IInputMethod method)
        {
            InputProvider?.Invoke(null, new EditMessageProviderEventArgs(messageProvider, context, method));
        }
    }
}
