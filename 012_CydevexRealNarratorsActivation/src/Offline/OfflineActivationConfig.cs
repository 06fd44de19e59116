/*
 * Supplies the fixed mail destination and subject for an offline activation request through
 * IOfflineActivationConfig. Both properties are get-only, so they change only by editing their
 * initializers. ToString lists both values for logging.
 */
namespace Cydevex.RealNarrators.Activation.Offline
{
    public class OfflineActivationConfig : IOfflineActivationConfig
    {
        /// <summary>
        /// 申請先。
        /// </summary>
        public string MailAddress { get; } = $"rn3-userreg-request@register.example";

        /// <summary>
        /// 件名。
        /// </summary>
        public string MailSubject { get; } = $"RN3オフライン認証申請";

        // ****************************************************************
        // メソッド
        // ****************************************************************

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{nameof(MailAddress)}: {MailAddress}, {nameof(MailSubject)}: {MailSubject}";
        }
    }
}
