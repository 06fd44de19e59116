/*
 * Stand-in for Unity.NLog's NLogExtension (the library is not served here). When the container
 * builds an NLog ILogger or Logger, it hands out LogManager.GetLogger named after the class whose
 * constructor, property or method asks for it ("Unity" when resolved directly).
 */
using NLog;
using Unity.Builder;
using Unity.Extension;
using Unity.Strategies;

namespace Unity.NLog
{
    public class NLogExtension : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Context.Strategies.Add(new LoggerStrategy(), UnityBuildStage.TypeMapping);
        }

        private sealed class LoggerStrategy : BuilderStrategy
        {
            public override void PreBuildUp(ref BuilderContext context)
            {
                if (context.Type != typeof(ILogger) && context.Type != typeof(Logger)) { return; }
                context.Existing = LogManager.GetLogger(context.DeclaringType?.FullName ?? "Unity");
                context.BuildComplete = true;
            }
        }
    }
}
