/*
 * Keeps one ILoggerFactory for the library and hands out loggers from it. SetLoggerFactory must
 * run before any GetLogger call and before first use of any class whose static logger field calls
 * GetLogger, because the factory field is null until then and the call throws.
 */
using Microsoft.Extensions.Logging;

namespace Cydevex.MediaFoundation
{
    public static class LogManager
    {

        static ILoggerFactory _loggerFactory;
        /// <summary>
        /// Set only by SetLoggerFactory, with the fixed category Cydevex.MediaFoundation, and null
        /// before that call.
        /// </summary>
        public static ILogger Logger { get; private set; }

        /// <summary>
        /// Replaces the stored factory; loggers already handed out stay tied to the factory that
        /// created them. Passing null stores null and then throws on the CreateLogger call.
        /// </summary>
        public static void SetLoggerFactory(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
            Logger = loggerFactory.CreateLogger(@"Cydevex.MediaFoundation");
        }

        //
        // 摘要:
        //     Creates a new Microsoft.Extensions.Logging.ILogger instance.
        //
        // 類型參數:
        //   T:
        //     The type.
        //
        // 傳回:
        //     The Microsoft.Extensions.Logging.ILogger.
        public static ILogger<T> GetLogger<T>() where T : class => _loggerFactory.CreateLogger<T>();
        
        //
        // 摘要:
        //     Creates a new Microsoft.Extensions.Logging.ILogger instance.
        //
        // 參數:
        //   categoryName:
        //     The category name for messages produced by the logger.
        //
        // 傳回:
        //     The Microsoft.Extensions.Logging.ILogger.
        public static ILogger GetLogger(string categoryName) => _loggerFactory.CreateLogger(categoryName);
    }
}
