/*
 * Contract for checking decrypted response bytes, where true means the data is rejected.
 */
namespace Cydevex.RealNarrators.Activation
{
    interface IResponseDataValidator
    {
        bool IsInvalid(byte[] decrypted);
    }
}
