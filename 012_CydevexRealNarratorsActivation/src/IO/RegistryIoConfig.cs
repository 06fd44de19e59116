/*
 * Names the registry subkey and the three value names that ActivationRegistryIo uses to store an
 * activation response; all are get-only with fixed initial values, so every instance points at the
 * same location.
 */
namespace Cydevex.RealNarrators.Activation.IO
{
    /// <summary>
    /// レジストリに保存する場所
    /// </summary>
    public class RegistryIoConfig
    {
        public string SubKeyName { get; } = $"UserReg";

        public string ServerKeyValueName { get; } = $"ServerKey";

        public string NonceValueName { get; } = $"Nonce";

        public string DataValueName { get; } = $"Data";

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{nameof(SubKeyName)}: {SubKeyName}, {nameof(ServerKeyValueName)}: {ServerKeyValueName}, {nameof(NonceValueName)}: {NonceValueName}, {nameof(DataValueName)}: {DataValueName}";
        }
    }
}
