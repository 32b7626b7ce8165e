// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System.Security.Principal;
using System.Threading;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Core.Security
{
    /// <summary>
    /// The principal of the current thread, carrying the signed-in user. The host signs the user in
    /// and makes it the thread's principal with SetUser; getUser reads it back.
    /// </summary>
    public class SolreraPrincipal : GenericPrincipal
    {
        public UserData User { get; private set; }

        public SolreraPrincipal(UserData user)
            : base(new GenericIdentity(user.UserName ?? string.Empty), new string[0])
        {
            User = user;
        }

        /// <summary>Host side: makes the user the principal of the current thread.</summary>
        public static void SetUser(UserData user)
        {
            Thread.CurrentPrincipal = new SolreraPrincipal(user);
        }

        /// <summary>The user signed in on the current thread, or null when there is none.</summary>
        public static UserData getUser()
        {
            SolreraPrincipal principal = Thread.CurrentPrincipal as SolreraPrincipal;
            return principal == null ? null : principal.User;
        }
    }
}
