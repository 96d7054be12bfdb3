/*
 * Builds an ExchangeService from static settings that callers set before calling
 * CreateExchangeService. Office 365 URLs with impersonation and a complete app registration get an
 * app-only OAuth token from MSAL. Every other case signs in with default or explicit credentials.
 * The token and its credentials stay in static fields after the call, and impersonation is applied
 * in both cases.
 */
using System;
using System.Net;

using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;

namespace ExchangeSync.Exchange
{
    /// <summary>
    /// Baut den ExchangeService aus den zuvor gesetzten Einstellungen. Für Office 365 (URL beginnt
    /// mit Ews365Url) mit App-Id, Tenant und Secret wird ein App-Token über MSAL geholt
    /// (ServiceOAuthCredentials, ApiAccessToken); sonst wird mit ServiceCredential angemeldet.
    /// </summary>
    public static class EwsProxyFactory
    {
        public static string Ews365Url = "https://outlook.office365.com/EWS/Exchange.asmx";
        private static readonly string[] Ews365Scopes = new[] { "https://outlook.office365.com/.default" };

        public static ExchangeVersion? RequestedExchangeVersion;
        public static bool? AllowAutodiscoverRedirect;
        public static bool? UseDefaultCredentials;
        public static ICredentials ServiceCredential;
        public static Uri EwsUrl;
        public static ImpersonatedUserId UserToImpersonate;

        public static string ClientAppId;
        public static string TenantId;
        public static string ClientSecret;
        public static bool ImpersonateUsed;

        /// <summary>null: keine OAuth-Anmeldung</summary>
        public static OAuthCredentials ServiceOAuthCredentials;
        public static string ApiAccessToken;

        public static ExchangeService CreateExchangeService()
        {
            // Without a requested version, the service targets Exchange 2007 SP1.
            ExchangeService service = new ExchangeService(RequestedExchangeVersion ?? ExchangeVersion.Exchange2007_SP1);
            service.Url = EwsUrl;

            // Cleared on every call so that a token from an earlier call does not remain when this
            // call takes the credential branch.
            ServiceOAuthCredentials = null;
            ApiAccessToken = null;

            // The prefix test ignores case. An empty app id, tenant or secret, or ImpersonateUsed
            // being false, sends the call to the credential branch.
            if (EwsUrl != null && EwsUrl.ToString().StartsWith(Ews365Url, StringComparison.OrdinalIgnoreCase) && ImpersonateUsed
                && !string.IsNullOrEmpty(ClientAppId) && !string.IsNullOrEmpty(TenantId) && !string.IsNullOrEmpty(ClientSecret))
            {
                // App-Anmeldung (Client Credentials) für EWS in Office 365
                IConfidentialClientApplication app = ConfidentialClientApplicationBuilder.Create(ClientAppId)
                    .WithClientSecret(ClientSecret)
                    .WithTenantId(TenantId)
                    .Build();
                // Blocks until MSAL returns the token, and MSAL failures reach the caller as
                // exceptions.
                AuthenticationResult token = app.AcquireTokenForClient(Ews365Scopes).ExecuteAsync().GetAwaiter().GetResult();
                ApiAccessToken = token.AccessToken;
                ServiceOAuthCredentials = new OAuthCredentials(ApiAccessToken);
                service.Credentials = ServiceOAuthCredentials;
            }
            else
            {
                // When UseDefaultCredentials is unset it counts as false, so ServiceCredential is
                // then used as explicit credentials.
                service.UseDefaultCredentials = UseDefaultCredentials ?? false;
                if (!service.UseDefaultCredentials)
                {
                    service.Credentials = new WebCredentials(ServiceCredential);
                }
            }

            if (UserToImpersonate != null)
            {
                service.ImpersonatedUserId = UserToImpersonate;
            }
            return service;
        }
    }
}
