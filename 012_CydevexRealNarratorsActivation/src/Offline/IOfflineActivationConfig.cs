namespace Cydevex.RealNarrators.Activation.Offline
{
    public interface IOfflineActivationConfig
    {
        /// <summary>
        /// 申請先。
        /// </summary>
        string MailAddress { get; }

        /// <summary>
        /// 件名。
        /// </summary>
        string MailSubject { get; }
    }
}
