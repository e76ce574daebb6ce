// Stand-in for the Facebook plug-in (sign-in, access token, sharing). It signs in as the user
// that the FACEBOOK_USER setting names and fails when none is set; a share prints the post.
using System;

namespace Prime31
{
    public static class FacebookAndroid
    {
        const string TokenPrefix = "fb-token:";
        public static string user = Environment.GetEnvironmentVariable("FACEBOOK_USER");
        static string session;

        public static bool login(bool withPublishPermission)
        {
            if (string.IsNullOrEmpty(user))
            {
                Console.WriteLine("[facebook] sign-in failed: no user");
                return false;
            }
            session = user;
            Console.WriteLine("[facebook] signed in as " + user + (withPublishPermission ? ", publishing allowed" : ""));
            return true;
        }

        public static string getUserName() => session;
        public static string getAccessToken() => session == null ? null : TokenPrefix + session;
        internal static string UserOfToken(string token) =>
            token != null && token.StartsWith(TokenPrefix) ? token.Substring(TokenPrefix.Length) : null;

        public static bool share(string link, string picture)
        {
            if (session == null) return false;
            Console.WriteLine("[facebook] " + session + " posted " + link + " with picture " + picture);
            return true;
        }
    }
}
