/*
 * Licence activation (012): every route ends refused; the check is never passed.
 */
using System.Linq;
using Cydevex.RealNarrators.Activation;
using Cydevex.RealNarrators.Activation.Online;
using Cydevex.RealNarrators.Activation.Request;
using LicenseServer;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Activation
{
    public class ActivationTests
    {
        private static readonly ProductInfo Product = new ProductInfo { Name = "RealNarrators3 PremiumPlus 翻訳オプション", Version = "1.0.0.0" };

        [Fact]
        public void OnlineActivationAgainstStandInIsRefusedAndFollowsBaseUri()
        {
            var request = new ActivationRequest { UserInfo = new UserInfo { Name = "n" }, ProductInfo = Product };
            var closed = new LicenseServerStandIn();
            closed.Dispose();
            ActivationService.OnlineActivationConfig = new OnlineActivationConfig { BaseUri = closed.BaseUri };
            Assert.Equal(ActivationResponseValidationResult.OnlineConnectionError, ActivationService.OnlineActivate(request, Product));

            // a new address is followed: the reply is parsed and refused
            using (var server = new LicenseServerStandIn())
            {
                ActivationService.OnlineActivationConfig = new OnlineActivationConfig { BaseUri = server.BaseUri };
                Assert.Equal(ActivationResponseValidationResult.Ng, ActivationService.OnlineActivate(request, Product));
            }

            ActivationService.OnlineActivationConfig = new OnlineActivationConfig();
        }

        [Fact]
        public void OfflineResponseNotIssuedForThisMachineIsRejected()
        {
            Assert.Equal(ActivationResponseValidationResult.Ng, ActivationService.OfflineActivate(LicenseServerStandIn.Refusal(), Product));
            Assert.Equal(ActivationResponseValidationResult.OfflineParseError, ActivationService.OfflineActivate("<ActivationResponse>", Product));
            Assert.Equal(ActivationResponseValidationResult.DataValidationEmptyData,
                ActivationService.OfflineActivate("<ActivationResponse><ServerPublicKey>AA==</ServerPublicKey><Nonce>AA==</Nonce></ActivationResponse>", Product));
        }

        [Fact]
        public void NoSavedActivationIsNotOk()
        {
            var result = ActivationService.IsActivated(Product);
            Assert.Contains(result, new[] { ActivationResponseValidationResult.LocalNoData, ActivationResponseValidationResult.LocalReadingError });
        }
    }
}
