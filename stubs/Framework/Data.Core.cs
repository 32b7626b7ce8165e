// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System.Collections.Concurrent;

namespace SoldeVex.PriveBex.Data.Core
{
    /// <summary>Kinds of message. Both spellings of the error kind are used by the callers.</summary>
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        error = Error
    }

    /// <summary>
    /// The signed-in user (a plain sign-in stand-in: no sign-in service is rebuilt). The host signs a
    /// user in with a token; GetByToken returns that user, and null for any token nobody signed in with.
    /// </summary>
    public class UserData
    {
        private static readonly ConcurrentDictionary<string, UserData> signedIn = new ConcurrentDictionary<string, UserData>();

        public string UserName { get; set; }
        public string LangId { get; set; }
        public string Token { get; set; }

        /// <summary>Signs the user in under its Token, as the host's sign-in does.</summary>
        public static UserData SignIn(UserData user)
        {
            signedIn[user.Token] = user;
            return user;
        }

        public static UserData GetByToken(string token)
        {
            UserData user;
            return token != null && signedIn.TryGetValue(token, out user) ? user : null;
        }
    }
}
