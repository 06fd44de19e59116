// ReSharper disable InconsistentNaming
// ReSharper disable UnusedMember.Global
// ReSharper disable ClassNeverInstantiated.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedAutoPropertyAccessor.Local
namespace Cydevex.RealNarrators.Translation.Azure.Api
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using RestSharp;

    // https://api.cognitive.microsofttranslator.com/languages?api-version=3.0&scope=translation

    internal static class LanguagesTranslationApi
    {
        /// <summary>
        /// Blocking call that lists the languages supported for translation: it returns the
        /// deserialized dictionary when RestSharp reports success, and otherwise throws.
        /// </summary>
        public static LanguagesTranslationResult LanguagesTranslation(this RestClient client)
        {
            // the following will produce the url {{baseUrl}}/languages

            var request = new RestRequest("languages");

            // Both parameters go onto the relative "languages" resource, so the client's base URL
            // must already point at the translator host; the request becomes
            // languages?api-version=3.0&scope=translation.
            request.AddQueryParameter("api-version", "3.0");
            request.AddQueryParameter("scope", "translation");

            var response = client.Execute<LanguagesTranslationResult>(request);
            // Any unsuccessful response, including a non-success HTTP status, raises a plain
            // Exception carrying RestSharp's error message and inner exception, so callers never
            // receive null from a failed call.
            if (response.IsSuccessful) return response.Data;
            throw new Exception(response.ErrorMessage, response.ErrorException);
        }

        public static async Task<LanguagesTranslationResult> LanguagesTranslationAsync(this RestClient client)
        {
            // the following will produce the url {{baseUrl}}/languages

            var request = new RestRequest("languages");

            request.AddQueryParameter("api-version", "3.0");
            request.AddQueryParameter("scope", "translation");

            // ConfigureAwait(false) lets the continuation run off the caller's synchronization
            // context, so awaiting from a UI thread does not marshal back to it.
            var response = await client.ExecuteAsync<LanguagesTranslationResult>(request).ConfigureAwait(false);
            if (response.IsSuccessful) return response.Data;
            throw new Exception(response.ErrorMessage, response.ErrorException);
        }
    }

    #region Data Model

    internal class LanguagesTranslationEntry
    {
        public string name { get; set; }

        public string nativeName { get; set; }

        public string dir { get; set; }

        public override string ToString()
        {
            return "dir: " + dir + ", name: " + name + ", nativeName: " + nativeName;
        }
    }

    internal class LanguagesTranslationResult
    {
        /// <summary>
        /// Keys are the language codes returned by the languages endpoint; each entry gives the
        /// display name, native name and script direction.
        /// </summary>
        public Dictionary<string, LanguagesTranslationEntry> translation { get; set; }
    }

    #endregion
}
