/*
 * Declares one method that supplies a ProductInfo object.
 */
using Cydevex.RealNarrators.Activation.Request;

namespace Cydevex.RealNarrators.Activation
{
    public interface IProductInfoProvider
    {
        ProductInfo GetProductInfo();
    }
}
