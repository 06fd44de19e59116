/*
 * Builds the process-wide NLog configuration in one call: a debugger target, an asynchronous
 * method-call target that forwards each event to LogTarget.LogMethod, a rolling CSV file under
 * LocalApplicationData and, in force mode only, an extra CSV file on the desktop. Initialize
 * creates an empty LoggingConfiguration and passes it to each helper, which adds its target and
 * rule. The configuration is assigned to LogManager only after every helper has run. The debugOn
 * flag decides whether each rule covers every level or only Info through Fatal.
 */
namespace Cydevex.RealNarrators;

using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;
using System.Text;

/// <summary>
/// アプリケーションロギングクラス.
/// </summary>
internal class AppLog
{
    /// <summary>
    /// Read only by Initialize; the static constructor sets it to false, so debugOn follows the
    /// force argument alone.
    /// </summary>
    private static readonly bool DebugMode;

    static AppLog()
    {
        DebugMode = false;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="force">強制モードならTrue.</param>
    public static void Initialize(bool force = false)
    {
        // For example, force = false gives debugOn = false, so Trace and Debug are filtered out;
        // force = true opens every level.
        bool debugOn = DebugMode || force;

        var config = new NLog.Config.LoggingConfiguration();
        InitializeDebuggerTarget(config, debugOn);
        InitializeMessageTarget(config, debugOn);
        if (force)
        {
            InitializeFileTargetForceMode(config);
        }

        // NOTE: 起動ハング時の問題解消のため常に出力.
        InitializeFileTargetNormalMode(config, debugOn);

        // None of the targets or rules added above take effect until this assignment.
        NLog.LogManager.Configuration = config;
    }

    /// <summary>
    /// デバッガ用を初期化.
    /// </summary>
    /// <param name="config">ログconfig.</param>
    /// <param name="debugOn">デバッグモードならTrue.</param>
    private static void InitializeDebuggerTarget(
        NLog.Config.LoggingConfiguration config,
        bool debugOn)
    {
        var debuggerTarget = new DebuggerTarget()
        {
            Name = "DebuggerTarget",
            Layout = "${time} [${level:uppercase=true:padding=-5}] @ ${callsite} " +
                     "${newline} ${message} ${exception}",
        };
        config.AddTarget(debuggerTarget);

        // With debugOn every level reaches the debugger; otherwise Trace and Debug are dropped and
        // Info through Fatal pass.
        if (debugOn)
        {
            config.AddRuleForAllLevels(debuggerTarget, "*");
        }
        else
        {
            config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, debuggerTarget, "*");
        }
    }

    /// <summary>
    /// メッセージ通知用を初期化.
    /// </summary>
    /// <param name="config">ログconfig.</param>
    /// <param name="debugOn">デバッグモードならTrue.</param>
    private static void InitializeMessageTarget(
        NLog.Config.LoggingConfiguration config,
        bool debugOn)
    {
        // 非UIスレッドより取得の可能性があるので呼び出し UI 操作は別スレッドで動作する.
        MethodCallTarget messageInnerTarget = new MethodCallTarget()
        {
            Name = "MessageInnerTarget",
            ClassName = typeof(LogTarget).AssemblyQualifiedName,
            MethodName = "LogMethod",
        };

        // The five parameters are passed by position and must stay in the order of
        // LogTarget.LogMethod's arguments (time, level, callsite, message, exception); LogMethod
        // parses the first with DateTime.Parse and the second with LogLevel.FromString, so their
        // rendered forms must stay parseable.
        messageInnerTarget.Parameters.Add(new MethodCallParameter("${time}"));
        messageInnerTarget.Parameters.Add(new MethodCallParameter("${level}"));
        messageInnerTarget.Parameters.Add(new MethodCallParameter("${callsite}"));
        messageInnerTarget.Parameters.Add(new MethodCallParameter("${message}"));
        messageInnerTarget.Parameters.Add(
            new MethodCallParameter("${exception:format=toString,Data:maxInnerExceptionLevel=10}"));

        // The wrapper queues events and calls LogMethod from its own worker, so a slow subscriber
        // does not hold up the code that logs.
        AsyncTargetWrapper asyncTargetWrapper = new AsyncTargetWrapper(
            "MessageInnerTarget",
            messageInnerTarget);

        config.AddTarget(asyncTargetWrapper);
        if (debugOn)
        {
            config.AddRuleForAllLevels(asyncTargetWrapper, "*");
        }
        else
        {
            config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, asyncTargetWrapper, "*");
        }
    }

    /// <summary>
    /// ファイル用：強制モードを初期化.
    /// </summary>
    /// <param name="config">ログconfig.</param>
    private static void InitializeFileTargetForceMode(NLog.Config.LoggingConfiguration config)
    {
        // cached=true renders the timestamp once, so the whole run writes to a single desktop file
        // named after that first render rather than a new file per event.
        var longdate = "${longdate:cached=true}";
        var fileName = "${specialfolder:folder=Desktop}/RN3-" + longdate + ".csv";

        var fileTarget = new FileTarget()
        {
            Name = "FileInnerTarget",
            Layout = GetCsvLayout(),
            Encoding = Encoding.UTF8,
            WriteBom = true,
            LineEnding = LineEndingMode.CRLF,
            KeepFileOpen = true,
            FileName = fileName,
        };

        AsyncTargetWrapper asyncTargetWrapper = new AsyncTargetWrapper(
            "FileTarget",
            fileTarget);

        config.AddTarget(asyncTargetWrapper);
        // This file takes every level regardless of debugOn; force also sets debugOn, so the other
        // targets open all levels as well.
        config.AddRuleForAllLevels(asyncTargetWrapper, "*");
    }

    /// <summary>
    /// ファイル用：通常モードを初期化.
    /// </summary>
    /// <param name="config">ログconfig.</param>
    /// <param name="debugOn">デバッグモードならTrue.</param>
    private static void InitializeFileTargetNormalMode(
        NLog.Config.LoggingConfiguration config,
        bool debugOn)
    {
        // A fixed name means each run appends to the same current file until archiving moves it
        // aside.
        var fileName = "${specialfolder:folder=LocalApplicationData}/Cydevex/RealNarrators3/Logs/RN3Log.csv";

        // 1日ごとに切り替え、7世代分保持.
        var fileTarget = new FileTarget()
        {
            Name = "FileInnerTarget",
            Layout = GetCsvLayout(),
            Encoding = Encoding.UTF8,
            WriteBom = true,
            LineEnding = LineEndingMode.CRLF,
            KeepFileOpen = true,
            FileName = fileName,
            ArchiveFileName =
                "${specialfolder:folder=LocalApplicationData}/Cydevex/RealNarrators3/Logs/Archive/RN3Log.{#}.csv",
            ArchiveEvery = FileArchivePeriod.Day,
            ArchiveNumbering = "Date",
            ArchiveDateFormat = "yyyyMMdd",
            MaxArchiveFiles = 7,
        };

        // On archiving, {#} in ArchiveFileName is replaced by the archive date in yyyyMMdd form.
        AsyncTargetWrapper asyncTargetWrapper = new AsyncTargetWrapper(
            "FileTarget",
            fileTarget);
        config.AddTarget(asyncTargetWrapper);
        if (debugOn)
        {
            config.AddRuleForAllLevels(asyncTargetWrapper, "*");
        }
        else
        {
            config.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, asyncTargetWrapper, "*");
        }
    }

    /// <summary>
    /// CSVレイアウトの取得.
    /// </summary>
    /// <returns>レイアウト.</returns>
    private static Layout GetCsvLayout()
    {
        // Both file targets share this layout. Its columns follow the order of the method-call
        // parameters, but time uses ${longdate}, which includes the date, and the exception column
        // adds Data and up to ten inner exceptions.
        var layout = new CsvLayout()
        {
            Columns =
            {
                new CsvColumn("time", "${longdate}"),
                new CsvColumn("level", "${level}"),
                new CsvColumn("callsite", "${callsite}"),
                new CsvColumn("message", "${message}"),
                new CsvColumn("exception", "${exception:format=toString,Data:maxInnerExceptionLevel=10}"),
            },
        };
        return layout;
    }

    /// <summary>
    /// JSONレイアウトの取得.
    /// </summary>
    /// <returns>レイアウト.</returns>
#pragma warning disable format
    private static Layout GetJsonLayout()
    {
        var layout = new JsonLayout()
        {
            Attributes =
            {
                new JsonAttribute("time"     , "${longdate}"),
                new JsonAttribute("level"    , "${level}"),
                new JsonAttribute("callsite" , "${callsite}"),
                new JsonAttribute("message"  , "${message}",false),
                new JsonAttribute("exception", "${exception:format=toString,Data:maxInnerExceptionLevel=10}",false),
            },
        };
        return layout;
    }
#pragma warning restore format
}
