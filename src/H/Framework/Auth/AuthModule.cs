/*
 * Wraps the sign-in service's current user in an AuthUser, built once on first access and cached.
 */
using Services;

namespace H.Framework.Auth
{
    public class AuthUser
    {
        public string UId { get; }
        public string DisplayName { get; }

        public AuthUser(string uId, string displayName)
        {
            UId = uId;
            DisplayName = displayName;
        }
    }

    /// <summary>
    /// The signed-in (guest) user from the sign-in service.
    /// </summary>
    public class AuthModule
    {
        AuthUser user;

        public AuthUser CurrentUser
        {
            get
            {
                // Later changes to the sign-in user are not seen, because the first value is kept.
                if (user == null)
                {
                    var signedIn = SignIn.CurrentUser;
                    user = new AuthUser(signedIn.Id, signedIn.Name);
                }
                return user;
            }
        }
    }
}
