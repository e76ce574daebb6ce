// Stand-in for PlayFab, the game's server: players and their data are kept in PlayFab.json in the
// settings folder, so that runs of the program share them. Written from PlayFabManager's calls;
// each call answers at once through its callbacks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        class Player
        {
            public string PlayFabId, FacebookName, DeviceId;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        static string File => Path.Combine(Application.persistentDataPath, "PlayFab.json");
        static string loggedIn;

        static List<Player> Players() => System.IO.File.Exists(File)
            ? JsonConvert.DeserializeObject<List<Player>>(System.IO.File.ReadAllText(File))
            : new List<Player>();

        static void Save(List<Player> players)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(players, Formatting.Indented));
        }

        static void Login(Func<Player, bool> match, Action<Player> fill, bool create, Action<LoginResult> onResult, Action<PlayFabError> onError)
        {
            List<Player> players = Players();
            Player player = players.FirstOrDefault(match);
            if (player == null && !create)
            {
                onError?.Invoke(new PlayFabError { ErrorMessage = "Account not found" });
                return;
            }
            if (player == null)
            {
                player = new Player { PlayFabId = (players.Count + 1).ToString("X8") };
                fill(player);
                players.Add(player);
                Save(players);
            }
            loggedIn = player.PlayFabId;
            onResult(new LoginResult { PlayFabId = player.PlayFabId, SessionTicket = player.PlayFabId + "-" + Guid.NewGuid().ToString("N") });
        }

        // The access token names the Facebook user behind it (see Prime31.FacebookAndroid).
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> onResult, Action<PlayFabError> onError)
        {
            string user = Prime31.FacebookAndroid.UserOfToken(request.AccessToken);
            if (user == null) onError?.Invoke(new PlayFabError { ErrorMessage = "Invalid Facebook access token" });
            else Login(p => p.FacebookName == user, p => p.FacebookName = user, request.CreateAccount, onResult, onError);
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> onResult, Action<PlayFabError> onError) =>
            Login(p => p.DeviceId == request.AndroidDeviceId, p => p.DeviceId = request.AndroidDeviceId, request.CreateAccount, onResult, onError);

        static bool NotLoggedIn(Action<PlayFabError> onError)
        {
            if (loggedIn != null) return false;
            onError?.Invoke(new PlayFabError { ErrorMessage = "Not logged in" });
            return true;
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> onResult, Action<PlayFabError> onError)
        {
            if (NotLoggedIn(onError)) return;
            onResult(new GetFriendsListResult
            {
                Friends = Players().Where(p => p.PlayFabId != loggedIn && request.IncludeFacebookFriends && p.FacebookName != null)
                    .Select(p => new FriendInfo
                    {
                        FriendPlayFabId = p.PlayFabId,
                        FacebookInfo = new UserFacebookInfo { FacebookId = p.FacebookName, FullName = p.FacebookName }
                    }).ToList()
            });
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> onResult, Action<PlayFabError> onError)
        {
            if (NotLoggedIn(onError)) return;
            Player player = Players().FirstOrDefault(p => p.PlayFabId == (request.PlayFabId ?? loggedIn));
            if (player == null) onError?.Invoke(new PlayFabError { ErrorMessage = "Player not found" });
            else onResult(new GetUserDataResult { Data = player.Data.ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value }) });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> onResult, Action<PlayFabError> onError)
        {
            if (NotLoggedIn(onError)) return;
            List<Player> players = Players();
            Player player = players.First(p => p.PlayFabId == loggedIn);
            foreach (KeyValuePair<string, string> pair in request.Data) player.Data[pair.Key] = pair.Value;
            Save(players);
            onResult(new UpdateUserDataResult());
        }
    }
}

namespace PlayFab.ClientModels
{
    public enum UserDataPermission { Private, Public }

    public class LoginWithFacebookRequest { public string AccessToken; public bool CreateAccount; }
    public class LoginWithAndroidDeviceIDRequest { public string AndroidDeviceId; public bool CreateAccount; }
    public class LoginResult { public string PlayFabId, SessionTicket; }
    public class GetFriendsListRequest { public bool IncludeFacebookFriends; }
    public class GetFriendsListResult { public List<FriendInfo> Friends; }
    public class UserFacebookInfo { public string FacebookId, FullName; }
    public class FriendInfo { public string FriendPlayFabId, Username, TitleDisplayName; public UserFacebookInfo FacebookInfo; }
    public class GetUserDataRequest { public string PlayFabId; }
    public class UserDataRecord { public string Value; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; public UserDataPermission? Permission; }
    public class UpdateUserDataResult { }
}
