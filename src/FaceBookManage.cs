using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's wrapper of the Facebook SDK: login, share, the friends list and the app requests
/// behind the mail gifts. Get returns null until an instance has woken.
/// </summary>
public class FaceBookManage : MonoBehaviour
{
    private static FaceBookManage _instance = null;

    /// <summary>
    /// FriendPlane keeps this list object, so it is refilled in place and never replaced.
    /// </summary>
    private readonly List<IUser> _friendsList = new List<IUser>();

    /// <summary>
    /// Raised when the SDK is ready and after each successful login.
    /// </summary>
    public event Action SessionStateChanged;

    public static FaceBookManage Get()
    {
        return _instance;
    }

    public bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    public List<IUser> FriendsList
    {
        get { return _friendsList; }
    }

    public IEnumerable<IUser> Friends
    {
        get { return _friendsList; }
    }

    private void Awake()
    {
        _instance = this;
        if (FB.IsInitialized)
        {
            OnSessionChanged();
        }
        else
        {
            FB.Init(OnSessionChanged);
        }
    }

    /// <summary>
    /// The callback gets true only when the SDK reports a signed-in session.
    /// </summary>
    public void Login(Action<bool> onResult)
    {
        if (!FB.IsInitialized)
        {
            onResult(false);
            return;
        }
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, (ILoginResult result) =>
        {
            bool isSuccess = FB.IsLoggedIn && !result.Cancelled && string.IsNullOrEmpty(result.Error);
            if (isSuccess)
            {
                OnSessionChanged();
            }
            onResult(isSuccess);
        });
    }

    public void ShareByFacebook()
    {
        FB.ShareLink(new Uri(GameConfig.GoogleRateUrl));
    }

    /// <summary>
    /// Hands over the "data" list of the player's pending app requests; nothing on failure.
    /// </summary>
    public void GetRequest(Action<List<object>> onData)
    {
        FB.API("/me/apprequests", HttpMethod.GET, (IGraphResult result) =>
        {
            List<object> data = GetDataList(result);
            if (data != null)
            {
                onData(data);
            }
        });
    }

    /// <summary>
    /// Sends one app request to a friend; its data is the RequestType name that the receiver parses.
    /// </summary>
    public void SendResource(string facebookId, string title, string message, RequestType type, Action<bool> onResult)
    {
        FB.AppRequest(message, new string[] { facebookId }, null, null, null, type.ToString(), title, (IAppRequestResult result) =>
        {
            if (onResult != null)
            {
                onResult(!result.Cancelled && string.IsNullOrEmpty(result.Error));
            }
        });
    }

    public void Delete(string requestId, Action<bool> onResult)
    {
        FB.API("/" + requestId, HttpMethod.DELETE, (IGraphResult result) =>
        {
            if (onResult != null)
            {
                onResult(string.IsNullOrEmpty(result.Error));
            }
        });
    }

    /// <summary>
    /// The callback always gets a list: the ids invited, empty when the dialog failed or was closed.
    /// </summary>
    public void InviteFriends(string[] excludeIds, Action<List<string>> onInvited)
    {
        FB.AppRequest("Come and play with me!", null, null, excludeIds, null, string.Empty, "Invite friends", (IAppRequestResult result) =>
        {
            bool isSent = !result.Cancelled && string.IsNullOrEmpty(result.Error) && result.To != null;
            onInvited(isSent ? result.To.ToList() : new List<string>());
        });
    }

    private void OnSessionChanged()
    {
        if (SessionStateChanged != null)
        {
            SessionStateChanged();
        }
        if (IsLoggedIn)
        {
            FB.API("/me/friends?fields=id,name", HttpMethod.GET, OnFriendsResult);
        }
    }

    private void OnFriendsResult(IGraphResult result)
    {
        List<object> data = GetDataList(result);
        if (data == null)
        {
            return;
        }
        _friendsList.Clear();
        foreach (Dictionary<string, object> friend in data.OfType<Dictionary<string, object>>())
        {
            IUser user = new IUser(friend["id"] as string);
            user.Name = friend.ContainsKey("name") ? friend["name"] as string : string.Empty;
            _friendsList.Add(user);
            LoadPicture(user);
        }
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Facebook_Players_List_Changed");
    }

    /// <summary>
    /// A friend's row refreshes when the picture arrives.
    /// </summary>
    private void LoadPicture(IUser user)
    {
        FB.API("/" + user.Id + "/picture?type=square", HttpMethod.GET, (IGraphResult result) =>
        {
            if (!string.IsNullOrEmpty(result.Error) || result.Texture == null)
            {
                return;
            }
            user.Picture = GameUtility.TextureToSprite(result.Texture);
            user.isPictureLoad = true;
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<IUser>("On_Facebook_Player_Info_Changed", user);
        });
    }

    private static List<object> GetDataList(IGraphResult result)
    {
        object data = null;
        if (!string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("data", out data))
        {
            return null;
        }
        return data as List<object>;
    }
}
