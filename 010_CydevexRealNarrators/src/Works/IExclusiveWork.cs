/*
 * Describes a cancellable work item that exposes a readable description.
 */
namespace Cydevex.RealNarrators.Works
{
    /// <summary>
    /// 同時実行数が制限された作業
    /// </summary>
    public interface IExclusiveWork
    {
        string Description { get; }

        void Cancel();


    }    

}
