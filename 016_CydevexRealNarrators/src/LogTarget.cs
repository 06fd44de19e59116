namespace Cydevex.RealNarrators;

using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using NLog;
using Reactive.Bindings.Extensions;

/// <summary>
/// アプリケーションのログ出力用ターゲットクラス.
/// </summary>
public class LogTarget : ILogTarget, IDisposable
{
    private readonly ReplaySubject<LogEntry> _innerEntry;

    /// <summary>
    /// Initializes static members of the <see cref="LogTarget"/> class.
    /// </summary>
    static LogTarget()
    {
        Instance = new LogTarget();
    }

    /// <summary>
    /// Gets インスタンス.
    /// </summary>
    public static LogTarget Instance { get; }

    /// <summary>
    /// Nlog用のスレッド外からの呼び出しメソッド.
    /// </summary>
    /// <param name="time">時刻.</param>
    /// <param name="level">ログレベル.</param>
    /// <param name="callsite">呼び出し元.</param>
    /// <param name="message">メッセージ.</param>
    /// <param name="exception">例外.</param>
    public static void LogMethod(
        string time,
        string level,
        string callsite,
        string message,
        string exception)
    {
        DateTime dateTime = DateTime.Parse(time);
        LogLevel logLevel = LogLevel.FromString(level);
        LogEntry entry = new LogEntry(dateTime, logLevel, callsite, message, exception);
        Instance.SendMessage(entry);
    }

    /// <summary>
    /// イベントの通知.
    /// </summary>
    /// <param name="msg">メッセージ.</param>
    public void SendMessage(LogEntry msg)
    {
        if (d.IsDisposed)
        {
            return;
        }

        _innerEntry.OnNext(msg);
    }

    private readonly CompositeDisposable d = new CompositeDisposable();

    /// <summary>
    /// Initializes a new instance of the <see cref="LogTarget"/> class.
    /// </summary>
    private LogTarget()
    {
        _innerEntry = new ReplaySubject<LogEntry>(TimeSpan.FromMinutes(3)).AddTo(d);
        this.LogEntry = _innerEntry.AsObservable();
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        d.Dispose();
    }

    /// <inheritdoc/>
    public IObservable<LogEntry> LogEntry { get; }
}
