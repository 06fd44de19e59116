/*
 * Turns log entries into display items for a notification list, each with a time, a level label, a
 * message, optional call-site and exception text, and a foreground brush. ConvertFromLog maps an
 * NLog level to a Japanese label and a colour from the nested Brushes cache, then fills the
 * optional fields through an object initializer. Dummy and Dummy2 build fixed sample items, one
 * plain black and one red with exception text.
 */
using System;
using System.Windows.Media;

namespace Cydevex.RealNarrators.ViewModels
{    
    
    /// <summary>
    /// 通知
    /// </summary>
    internal class NotificationItem
    {     
        
        /// <summary>
        /// Sample item with the current time, a generic log label and black text; no call site or
        /// exception is set.
        /// </summary>
        public static NotificationItem Dummy()
        {
            return new NotificationItem(DateTime.Now, "ログ", "メッセージ")
            {
                ForeColor = Brushes.Black
            };            
        }

        /// <summary>
        /// Sample error item: CallSite holds this method's own name and Exception holds the text of
        /// a newly created DivideByZeroException that is never thrown.
        /// </summary>
        public static NotificationItem Dummy2()
        {
            return new NotificationItem(
                DateTime.Now, 
                "エラー", 
                "メッセージ")
            {
                CallSite = nameof(Dummy2),
                Exception = new DivideByZeroException().ToString(),
                ForeColor = Brushes.Red
            };
        }

        /// <summary>
        /// Shadows System.Windows.Media.Brushes inside this class, so each Brushes reference here
        /// gets one of these brushes, created once and shared by all items; Orange is built from
        /// OrangeRed.
        /// </summary>
        private static class Brushes
        {            
            public static Brush Purple { get; } = new SolidColorBrush(Colors.Purple);
            public static Brush Red { get; } = new SolidColorBrush(Colors.Red);
            public static Brush Orange { get; } = new SolidColorBrush(Colors.OrangeRed);
            public static Brush Blue { get; } = new SolidColorBrush(Colors.Blue);
            public static Brush Gray { get; } = new SolidColorBrush(Colors.Gray);
            public static Brush DarkGray { get; } = new SolidColorBrush(Colors.DarkGray);
            public static Brush LightGray { get; } = new SolidColorBrush(Colors.LightGray);
            public static Brush Black { get; } = new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// Logエントリから生成
        /// </summary>
        public static NotificationItem ConvertFromLog(LogEntry arg)
        {                        
            /* LogLevelからユーザーに表示する文字列を変換 */
            string GetLevel(NLog.LogLevel lv)
            {
                // Checks the seven NLog levels in turn, and a level matching none of them falls
                // back to the generic label; for example Warn yields 警告.
                if (NLog.LogLevel.Fatal.Equals(lv)) return "致命的なエラー";
                if (NLog.LogLevel.Error.Equals(lv)) return "エラー";
                if (NLog.LogLevel.Warn.Equals(lv)) return "警告";
                if (NLog.LogLevel.Info.Equals(lv)) return "情報";
                if (NLog.LogLevel.Debug.Equals(lv)) return "デバッグ";
                if (NLog.LogLevel.Trace.Equals(lv)) return "トレース";
                if (NLog.LogLevel.Off.Equals(lv)) return "OFF";
                return "ログ";
            }

            Brush GetColor(NLog.LogLevel lv)
            {
                // Same order as GetLevel, so each label has a fixed colour: Warn gives the
                // OrangeRed brush and an unmatched level gives black.
                if (NLog.LogLevel.Fatal.Equals(lv)) return Brushes.Purple;
                if (NLog.LogLevel.Error.Equals(lv)) return Brushes.Red;
                if (NLog.LogLevel.Warn.Equals(lv)) return Brushes.Orange;
                if (NLog.LogLevel.Info.Equals(lv)) return Brushes.Blue;
                if (NLog.LogLevel.Debug.Equals(lv)) return Brushes.Gray;
                if (NLog.LogLevel.Trace.Equals(lv)) return Brushes.DarkGray;
                if (NLog.LogLevel.Off.Equals(lv)) return Brushes.LightGray;
                return Brushes.Black;
            }

            // Time, message, call site and exception are copied from the entry unchanged; only the
            // level is converted, once for text and once for colour.
            return new NotificationItem(
                arg.Time,
                GetLevel(arg.Level),
                arg.Message)
            {
                CallSite = arg.Callsite,
                Exception = arg.Exception,
                ForeColor = GetColor(arg.Level)
            };
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dateTime">送付日時</param>
        /// <param name="type">種類Info,Waerning,Errorなど</param>
        /// <param name="message">内容</param>
        public NotificationItem(DateTime dateTime, string type, string message)
        {            
            // These three are read-only after construction, while CallSite, Exception and
            // ForeColor stay null unless set afterwards.
            DateTime = dateTime;
            Type = type;
            Message = message;
        }

        /// <summary>
        /// 通知日時
        /// </summary>
        public DateTime DateTime { get; }

        /// <summary>
        /// ログ種別
        /// </summary>
        public string Type { get; }

        /// <summary>
        /// ログメッセージ
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// 呼び出し箇所
        /// </summary>
        public string? CallSite { get; set; }

        /// <summary>
        /// 例外情報
        /// </summary>
        public string? Exception { get; set; }

        /// <summary>
        /// 前景色
        /// </summary>
        public Brush? ForeColor { get; set; }

        /// <summary>
        /// 文字列化
        /// </summary>
        public override string ToString()
        {
            // ForeColor is left out, and a null CallSite or Exception shows as empty text after
            // its label.
            return $"{nameof(DateTime)}: {DateTime}, {nameof(Type)}: {Type}, {nameof(Message)}: {Message}, {nameof(CallSite)}: {CallSite}, {nameof(Exception)}: {Exception}";
        }
    }
}
