namespace Cydevex.RealNarrators;

using System;
using NLog;

/// <summary>
/// ログメッセージ.
/// </summary>
public class LogEntry
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LogEntry"/> class.
    /// </summary>
    /// <param name="time">ログ時刻.</param>
    /// <param name="level">ログレベル.</param>
    /// <param name="callsite">呼び出し元メソッド.</param>
    /// <param name="message">ログメッセージ.</param>
    /// <param name="exception">例外.</param>
    public LogEntry(
        DateTime time,
        LogLevel level,
        string callsite,
        string message,
        string exception)
    {
        Time = time;
        Level = level;
        Callsite = callsite;
        Message = message;
        Exception = exception;
    }

    /// <summary>
    /// Gets ログ時刻.
    /// </summary>
    public DateTime Time { get; }

    /// <summary>
    /// Gets ログレベル.
    /// </summary>
    public LogLevel Level { get; }

    /// <summary>
    /// Gets 呼び出し元.メソッド.
    /// </summary>
    public string Callsite { get; }

    /// <summary>
    /// Gets メッセージ.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// Gets 例外.
    /// </summary>
    public string Exception { get; }

    /// <summary>
    /// 文字列化.
    /// </summary>
    /// <returns>文字列.</returns>
    public override string ToString()
    {
        return $"{Time} {Level} @ {Callsite} {Environment.NewLine} {Message} {Exception}";
    }
}
