// Stand-in for the Facebook plug-in (sign-in, access token, sharing). It signs in as the user
// that the FACEBOOK_USER setting names and fails when none is set, answering on the next frame
// as a sign-in dialog would; a share prints the post.
using System;
using UnityEngine;

namespace Prime31
{
    public static class FacebookAndroid
    {
        const string TokenPrefix = "fb-token:";
        public static string user = Environment.GetEnvironmentVariable("FACEBOOK_USER");
        static string session;

        public static void login(bool withPublishPermission, Action<bool> done) => Engine.nextFrame.Add(() =>
        {
            bool signedIn = !string.IsNullOrEmpty(user);
            if (signedIn) session = user;
            Console.WriteLine(signedIn ? "[facebook] signed in as " + user + (withPublishPermission ? ", publishing allowed" : "") : "[facebook] sign-in failed: no user");
            done(signedIn);
        });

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
