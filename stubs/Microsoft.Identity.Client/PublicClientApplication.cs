// Stand-in for Microsoft.Identity.Client, the Office 365 sign-in (the service cannot be reached here):
// only the members WLM Migrator calls. The one signed-in account is this machine's user; a token is
// derived from that account, the scopes and the time it expires; a call without that account is refused
// with MsalUiRequiredException, as MSAL refuses a silent sign-in it cannot serve.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
    public interface IAccount
    {
        string Username { get; }
    }

    public interface IPublicClientApplication
    {
        Task<IEnumerable<IAccount>> GetAccountsAsync();

        AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account);
    }

    public sealed class PublicClientApplicationBuilder
    {
        private readonly string clientId;

        private PublicClientApplicationBuilder(string clientId)
        {
            this.clientId = clientId;
        }

        public static PublicClientApplicationBuilder Create(string clientId)
        {
            return new PublicClientApplicationBuilder(clientId);
        }

        public IPublicClientApplication Build()
        {
            return new PublicClientApplication(clientId);
        }
    }

    public sealed class AcquireTokenSilentParameterBuilder
    {
        private readonly PublicClientApplication application;
        private readonly string[] scopes;
        private readonly IAccount account;
        private bool forceRefresh;

        internal AcquireTokenSilentParameterBuilder(PublicClientApplication application, IEnumerable<string> scopes, IAccount account)
        {
            this.application = application;
            this.scopes = scopes.ToArray();
            this.account = account;
        }

        // When true, a new token is made even if the last one has not expired.
        public AcquireTokenSilentParameterBuilder WithForceRefresh(bool forceRefresh)
        {
            this.forceRefresh = forceRefresh;
            return this;
        }

        public Task<AuthenticationResult> ExecuteAsync()
        {
            try
            {
                return Task.FromResult(application.AcquireToken(scopes, account, forceRefresh));
            }
            catch (MsalUiRequiredException e)
            {
                return Task.FromException<AuthenticationResult>(e);
            }
        }
    }

    public class AuthenticationResult
    {
        internal AuthenticationResult(string accessToken, DateTimeOffset expiresOn)
        {
            AccessToken = accessToken;
            ExpiresOn = expiresOn;
        }

        public string AccessToken { get; }

        internal DateTimeOffset ExpiresOn { get; }
    }

    public class MsalUiRequiredException : Exception
    {
        public MsalUiRequiredException(string errorMessage)
            : base(errorMessage)
        {
        }
    }

    internal class Account : IAccount
    {
        internal Account(string username)
        {
            Username = username;
        }

        public string Username { get; }
    }

    internal class PublicClientApplication : IPublicClientApplication
    {
        private readonly string clientId;
        private readonly IAccount signedIn = new Account(Environment.UserName + "@" + Environment.UserDomainName);
        private readonly Dictionary<string, AuthenticationResult> tokens = new Dictionary<string, AuthenticationResult>();

        internal PublicClientApplication(string clientId)
        {
            this.clientId = clientId;
        }

        public Task<IEnumerable<IAccount>> GetAccountsAsync()
        {
            return Task.FromResult<IEnumerable<IAccount>>(new[] { signedIn });
        }

        public AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account)
        {
            return new AcquireTokenSilentParameterBuilder(this, scopes, account);
        }

        internal AuthenticationResult AcquireToken(string[] scopes, IAccount account, bool forceRefresh)
        {
            if (account == null)
            {
                throw new MsalUiRequiredException("No account was passed to AcquireTokenSilent: the user must sign in.");
            }
            if (account.Username != signedIn.Username)
            {
                throw new MsalUiRequiredException(account.Username + " is not signed in on this machine.");
            }
            string key = string.Join(" ", scopes);
            lock (tokens)
            {
                AuthenticationResult result;
                if (forceRefresh || !tokens.TryGetValue(key, out result) || result.ExpiresOn <= DateTimeOffset.UtcNow)
                {
                    DateTimeOffset expiresOn = DateTimeOffset.UtcNow.AddHours(1);
                    string claims = clientId + "|" + account.Username + "|" + key + "|" + expiresOn.ToString("o");
                    result = new AuthenticationResult(Convert.ToBase64String(Encoding.UTF8.GetBytes(claims)), expiresOn);
                    tokens[key] = result;
                }
                return result;
            }
        }
    }
}
