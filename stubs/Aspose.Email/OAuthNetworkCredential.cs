// Stand-in for Aspose.Email's OAuth credential (paid library, not available here): the access token
// WLM Migrator got from the Office 365 sign-in, handed to the Exchange stand-in.
using System.Net;

namespace Aspose.Email.Clients.Exchange
{
    public class OAuthNetworkCredential : NetworkCredential
    {
        public OAuthNetworkCredential(string accessToken)
        {
            AccessToken = accessToken;
        }

        internal string AccessToken { get; }
    }
}
