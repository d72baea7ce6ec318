/*
 * Tracks Facebook app requests between friends: asks for diamonds, coins or energy, gifts of them,
 * friend invites and referral rewards. Refresh fetches pending requests through the FaceBookManage
 * instance and files asks by sender id and gifts by request id. It runs at Start, on each session
 * change, on resume from pause and 180 seconds after each completed fetch. Sending an ask or gift
 * records a per-friend cooldown that counts against a daily limit until it expires, and a failed
 * send drops it. Persistence is left to DataSaveRequest subscribers, and RequestsUpdated tells
 * listeners the lists changed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TelneDor.Services.SocialNetworking.Facebook;

namespace TelneDor.Services.SocialNetworking.Facebook
{
    public class FacebookGiftsManager : MonoBehaviour
    {
        /// <summary>
        /// Set only in Start, so Get returns null until this component has started.
        /// </summary>
        private static FacebookGiftsManager instacne = null;
        /// <summary>
        /// Fallback daily gift limit, used only when the config value is zero or negative.
        /// </summary>
        [SerializeField] private int _dailyGifts;
        [SerializeField] private int _dailyRequest;
        [SerializeField] private int _referralGift;
        private FaceBookManage facebook;
        /// <summary>
        /// Received asks keyed by the asking friend's id; Refresh adds or overwrites entries here
        /// but never removes any.
        /// </summary>
        private Dictionary<string, Request> requests = new Dictionary<string, Request>();
        /// <summary>
        /// Received gifts keyed by request id; Refresh adds or overwrites entries here but never
        /// removes any.
        /// </summary>
        private Dictionary<string, Request> gifts = new Dictionary<string, Request>();
        /// <summary>
        /// Friend id to the UTC time its request cooldown ends; each live entry uses up one of the
        /// daily request slots.
        /// </summary>
        private Dictionary<string, DateTime> outgoingRequests = new Dictionary<string, DateTime>();
        private Dictionary<string, DateTime> outgoingGifts = new Dictionary<string, DateTime>();
        private List<string> sentInviteIds = new List<string>();
        /// <summary>
        /// Ids claimed locally, kept so that Refresh does not take them in again while the server
        /// still lists them.
        /// </summary>
        private List<string> claimedRequestIds = new List<string>();
        /// <summary>
        /// Seconds until the next timed refresh; at zero or below the timer in Update is idle.
        /// </summary>
        private float refreshInterval;

        public event Action RequestsUpdated;

        public event Action DataSaveRequest;

        public bool IsEnabled
        {
            get
            {
                return GetConfig().Enabled;
            }
        }

        public int ReferralGift
        {
            get
            {
                int referralGift = GetConfig().ReferralGift;
                // With the default config this is 3, so the serialized fallback applies only to a
                // non-positive config value.
                return (referralGift <= 0) ? this._referralGift : referralGift;
            }
        }
        private int RequestSentCount
        {
            get
            {
                // Pruning expired cooldowns first means only sends within the last
                // RequestIntervalHours are counted.
                this.ClearPastRequests();
                return this.outgoingRequests.Count;
            }
        }

        private int GiftSendCount
        {
            get
            {
                this.ClearPastRequests();
                return this.outgoingGifts.Count;
            }
        }

        public int AvailablesGiftCount
        {
            get
            {
                // Example: a limit of 3 with two gifts still in cooldown leaves 1. It goes
                // negative if more entries are live than the limit allows.
                return this.DailyGifts - this.GiftSendCount;
            }
        }


        public int AvailableRequestsCount
        {
            get
            {
                return this.DailyRequest - this.RequestSentCount;
            }
        }


        public List<Request> Requests
        {
            get
            {
                // Returns a new list on each read, so changes made to it do not reach the
                // dictionary.
                return Enumerable.ToList<Request>(this.requests.Values);
            }
        }

        public List<Request> Gifts
        {
            get
            {
                return Enumerable.ToList<Request>(this.gifts.Values);
            }
        }

        public List<Gift> GiftList
        {
            get
            {
                // Built fresh on each read from the gifts that are sends; asks and unparsed types
                // are left out. The counts 2, 1 and 100 are fixed here and do not come from
                // Config.
                List<Gift> giftList = new List<Gift>();
                Debug.Log("  Gifts.count      " + Gifts.Count + "  gifts.count      " + gifts.Count);
                foreach (Request request in Gifts)
                {
                    Gift gift = new Gift();
                    switch (request.requesType)
                    {
                        case RequestType.SentDiamonds:
                            gift.Id = request.Id;
                            gift.GiftType = GiftType.Diamond;
                            gift.Count = 2;
                            gift.fromName = request.fromName;
                            gift.message = request.message;
                            giftList.Add(gift);
                            break;
                        case RequestType.SentEnergy:
                            gift.Id = request.Id;
                            gift.GiftType = GiftType.Energy;
                            gift.Count = 1;
                            gift.fromName = request.fromName;
                            gift.message = request.message;
                            giftList.Add(gift);
                            break;
                        case RequestType.SentCoins:
                            gift.Id = request.Id;
                            gift.GiftType = GiftType.Coin;
                            gift.Count = 100;
                            gift.fromName = request.fromName;
                            gift.message = request.message;
                            giftList.Add(gift);
                            break;
                        default:
                            break;
                    }
                }
                return giftList;
            }
        }

        /// <summary>
        /// Drops a received gift locally and marks its id as claimed; an id not held in gifts is
        /// ignored. No server delete is made here.
        /// </summary>
        public void RecieveSuccess(string giftId)
        {
            if (gifts.ContainsKey(giftId))
            {
                claimedRequestIds.Add(giftId);
                gifts.Remove(giftId);
            }
        }

        public int DailyGifts
        {
            get
            {
                int dailyGifts = GetConfig().DailyGifts;
                // Same fallback rule as ReferralGift: the config value when positive, otherwise
                // the serialized field.
                return (dailyGifts <= 0) ? _dailyGifts : dailyGifts;
            }
        }

        public int DailyRequest
        {
            get
            {
                int dailyRequest = GetConfig().DailyRequest;
                return (dailyRequest <= 0) ? _dailyRequest : dailyRequest;
            }
        }

        public int TotalRequestCount
        {
            get
            {
                return this.RequestCount + this.GiftCount;
            }
        }

        public int RequestCount
        {
            get
            {
                return this.requests.Count;
            }
        }

        public int GiftCount
        {
            get
            {
                return this.gifts.Count;
            }
        }

        public IEnumerable<string> ReferralsJoined
        {
            get
            {
                // Invited ids that now appear among the current friends. Intersect returns each id
                // once, even if the invite list repeats it.
                return this.sentInviteIds.Intersect<string>(this.facebook.Friends.Select<IUser, string>(user => user.Id));
            }
        }

        public static FacebookGiftsManager Get()
        {
            return instacne;
        }
        private void Start()
        {
            // The singleton is assigned here, so callers of Get must run after this Start.
            instacne = this;
            this.facebook = FaceBookManage.Get();
            Debug.Log("facebookGiftManage Start");
            // Subscribes first and then refreshes once by hand, since the session may already be
            // open before this component starts.
            this.facebook.SessionStateChanged += OnFacebookSessionChanged;
            this.OnFacebookSessionChanged();
        }

        private void OnApplicationPause(bool pause)
        {
            // Refreshes only on resume (pause false) and only after Start has set facebook.
            if (!pause && this.facebook != null)
            {
                Debug.Log("Refresh");
                this.Refresh();
            }
        }

        private void Update()
        {
            // The countdown only runs after a fetch has completed. If Refresh returns early while
            // logged out, the interval stays at or below zero and timed refreshes stop until a
            // session change or resume.
            if (this.refreshInterval > 0f)
            {
                this.refreshInterval -= Time.deltaTime;
                if (this.refreshInterval <= 0f)
                {
                    Debug.Log("Refresh");
                    this.Refresh();
                }
            }
        }

        private void OnDestroy()
        {
            if (this.facebook != null)
            {
                // Unsubscribes so the Facebook manager keeps no handler on a destroyed component.
                this.facebook.SessionStateChanged -= this.OnFacebookSessionChanged;
            }
        }

        private void OnFacebookSessionChanged()
        {
            Debug.Log("Refresh");
            this.Refresh();
        }

        private void Refresh()
        {
            // While logged out nothing is fetched and the 180-second timer is not rearmed.
            if (!this.facebook.IsLoggedIn)
            {
                return;
            }
            this.facebook.GetRequest(delegate (List<object> data)
            {
                // Each fetched item is cast to a JSON-style dictionary. Items are read by key, and
                // a missing key yields null rather than an exception.
                List<Dictionary<string, object>> requestDicts = (from obj in data
                                                         select obj as Dictionary<string, object>).ToList<Dictionary<string, object>>();
                requestDicts.ForEach(delegate (Dictionary<string, object> dict)
                {
                    string dataText = (!dict.ContainsKey("data")) ? null : (dict["data"] as string);
                    Debug.Log("Gift Refresh    " + dataText);
                    if (!string.IsNullOrEmpty(dataText))
                    {
                        // Strips embedded quotes so a JSON-quoted value such as "SentCoins" in
                        // quotes parses as the enum name.
                        if (dataText.Contains("\""))
                        {
                            dataText = dataText.Replace("\"", string.Empty);
                        }
                        Request request = new Request();
                        // A request whose data is not a RequestType name is skipped, and the rest
                        // of the batch goes on.
                        if (!Enum.TryParse(dataText, out request.requesType))
                        {
                            return;
                        }
                        request.Id = ((!dict.ContainsKey("id")) ? null : (dict["id"] as string));
                        // A claimed request whose server delete has not taken effect yet is not
                        // taken in again.
                        if (this.claimedRequestIds.Contains(request.Id))
                        {
                            return;
                        }
                        request.message = ((!dict.ContainsKey("message")) ? null : (dict["message"] as string));
                        // Received gifts are keyed by request id, so a repeated refresh
                        // overwrites rather than duplicates. A missing id gives a null key, which
                        // Dictionary rejects with an exception. Asks go to requests, below.
                        request.IsAskfor = request.requesType < RequestType.SentDiamonds;
                        if (!request.IsAskfor)
                        {
                            // Gifts are stored before the time and sender are filled in. Because
                            // the same object is stored, those later fields still show on the
                            // stored entry.
                            this.gifts[request.Id] = request;
                        }
                        string createdTimeText = (!dict.ContainsKey("created_time")) ? null : (dict["created_time"] as string);
                        if (!string.IsNullOrEmpty(createdTimeText))
                        {
                            // DateTime.Parse throws on text it cannot read, which ends the whole
                            // batch callback.
                            request.createdTime = DateTime.Parse(createdTimeText);
                        }
                        object fromValue;
                        if (dict.TryGetValue("from", out fromValue))
                        {
                            Dictionary<string, object> fromDict = fromValue as Dictionary<string, object>;
                            request.fromId = ((!fromDict.ContainsKey("id")) ? null : (fromDict["id"] as string));
                            request.fromName = (fromDict.ContainsKey("name") ? (fromDict["name"] as string) : null);
                        }
                        // Asks are keyed by the asking friend's id, as ClaimRequest looks them up.
                        if (request.IsAskfor && request.fromId != null)
                        {
                            // A later ask from the same friend replaces the earlier one, so only
                            // one ask per friend is held.
                            this.requests[request.fromId] = request;
                        }

                        Debug.Log(string.Concat(new object[]
                                       {
                                    "Request Message   Id ",
                                    request.Id,
                                    " message ",
                                    request.message,
                                    " requesType ",
                                    request.requesType,
                                    " fromId ",
                                    request.fromId,
                                    " fromName ",
                                    request.fromName,
                                    " createdTime ",
                                    request.createdTime,
                                    "    giftsLength    ",
                                    this.gifts.Count
                                       }));
                    }
                });
                // This query is lazy, so it is run again for each claimed id the Where below
                // tests.
                IEnumerable<string> reveivedRequestIds = from dict in requestDicts
                                                         select (!dict.ContainsKey("id")) ? null : (dict["id"] as string);
                // Claimed ids are kept only while the server still returns them. Example: claimed
                // [a, b] and fetched [b, c] leave [b].
                this.claimedRequestIds = this.claimedRequestIds.Where(id => reveivedRequestIds.Contains(id)).ToList<string>();
                Debug.Log("Request:" + string.Join(", ", (from pair in this.requests
                                                          select pair.Key).ToArray<string>()));
                Debug.Log("Gifts: " + string.Join(", ", (from pair in this.gifts
                                                         select pair.Key).ToArray<string>()));
                Debug.Log("Ids: " + string.Join(", ", reveivedRequestIds.ToArray<string>()));
                Debug.Log("giftsCount   " + this.gifts.Count);
                if (this.RequestsUpdated != null)
                {
                    this.RequestsUpdated();
                }
                // Rearms the timed refresh, which Update counts down from here.
                this.refreshInterval = 180f;
                // Persistence is triggered after each completed fetch, including one that changed
                // nothing.
                this.SaveData();
            });
        }

        private void SaveData()
        {
            // Raises the save event only if something has subscribed; with no subscriber the call
            // does nothing.
            if (this.DataSaveRequest != null)
            {
                this.DataSaveRequest();
            }
        }

        public void RequestDiamonds(string facebookId, Action succeeded)
        {
            this.RequestGift(facebookId, "Please give me diamonds", RequestType.AskForDiamonds, succeeded);
        }

        public void RequestCoins(string facebookId, Action succeeded)
        {
            this.RequestGift(facebookId, "Please give me coins", RequestType.AskForCoins, succeeded);
        }

        public void RequestEnergy(string facebookId, Action succeeded)
        {
            this.RequestGift(facebookId, "Please give me energy", RequestType.AskForEnergy, succeeded);
        }

        private void RequestGift(string facebookId, string message, RequestType requestType, Action succeeded)
        {
            // If the friend is in cooldown or no daily slots are left, the method returns without
            // sending and succeeded is never called.
            if (!this.IsAvailableRequest(facebookId))
            {
                return;
            }
            this.facebook.SendResource(facebookId, "Help me!", message, requestType, delegate (bool success)
            {
                if (!success)
                {
                    // A failed send gives back the cooldown and the daily slot, and listeners are
                    // told so their counts update.
                    this.outgoingRequests.Remove(facebookId);
                    if (this.RequestsUpdated != null)
                    {
                        this.RequestsUpdated();
                    }
                }
                else if (succeeded != null)
                {
                    succeeded();
                }
            });
            // Cooldown ends RequestIntervalHours (24 by default) from now. Until then this friend
            // cannot be asked again, and the entry uses up one daily slot.
            this.outgoingRequests[facebookId] = (AppDateTime.UtcNow + TimeSpan.FromHours(GetConfig().RequestIntervalHours));
        }

        public void SendDiamonds(string facebookId, Action<bool> succeeded)
        {
            this.SendGift(facebookId, RequestType.SentDiamonds, "Give you 2 diamonds", succeeded);
        }

        public void SendEnergy(string facebookId, Action<bool> succeeded)
        {
            this.SendGift(facebookId, RequestType.SentEnergy, "Give you an energy", succeeded);
        }

        public void SendCoins(string facebookId, Action<bool> succeeded)
        {
            this.SendGift(facebookId, RequestType.SentCoins, "Give you 100 coins", succeeded);
        }

        /// <summary>
        /// Unlike RequestGift, the availability check here is only logged and does not stop the
        /// send.
        /// </summary>
        public void SendGift(string facebookId, RequestType requestType, string messsage, Action<bool> succeeded)
        {
            Debug.Log("SendGift IsAvailableGift " + this.IsAvailableGift(facebookId));
            this.facebook.SendResource(facebookId, "Gift", messsage, requestType, delegate (bool success)
            {
                if (!success)
                {
                    // On failure the cooldown entry is removed, and succeeded receives false after
                    // listeners are told.
                    this.outgoingGifts.Remove(facebookId);
                    if (this.RequestsUpdated != null)
                    {
                        this.RequestsUpdated();
                    }
                    if (succeeded != null)
                    {
                        succeeded(false);
                    }
                }
                else if (succeeded != null)
                {
                    succeeded(true);
                }
            });
            // Records the per-friend gift cooldown the same way RequestGift does, overwriting any
            // earlier expiry for this friend.
            this.outgoingGifts[facebookId] = (AppDateTime.UtcNow + TimeSpan.FromHours(GetConfig().RequestIntervalHours));
        }

        private void ClaimRequest(string facebookId)
        {
            // An absent friend gives an empty id, and the method then changes nothing.
            string requestId = (!this.requests.ContainsKey(facebookId)) ? string.Empty : this.requests[facebookId].Id;
            Debug.Log("  ClaimRequest   " + requestId);
            if (!string.IsNullOrEmpty(requestId))
            {
                // Marks the id as claimed before the server delete, whose result is not awaited,
                // so Refresh skips the ask meanwhile.
                this.claimedRequestIds.Add(requestId);
                this.facebook.Delete(requestId, null);
                this.requests.Remove(facebookId);
                this.SaveData();
            }
        }

        public bool IsAvailableRequest(string facebookId)
        {
            // Both rules must hold: a daily slot is free and this friend has no live cooldown.
            // Example: limit 3, two live entries, friend not among them, so the result is true.
            return this.AvailableRequestsCount > 0 && !this.outgoingRequests.ContainsKey(facebookId);
        }

        public bool IsAvailableGift(string facebookId)
        {
            return this.AvailablesGiftCount > 0 && !this.outgoingGifts.ContainsKey(facebookId);
        }

        public void ClearPastRequests()
        {
            // Rebuilds each dictionary with only entries whose expiry is still in the future;
            // expired friends become available again.
            this.outgoingRequests = Enumerable.ToDictionary<KeyValuePair<string, DateTime>, string, DateTime>(Enumerable.Where<KeyValuePair<string, DateTime>>(this.outgoingRequests, (KeyValuePair<string, DateTime> pair) => pair.Value > AppDateTime.UtcNow), (KeyValuePair<string, DateTime> p) => p.Key, (KeyValuePair<string, DateTime> p2) => p2.Value);
            this.outgoingGifts = Enumerable.ToDictionary<KeyValuePair<string, DateTime>, string, DateTime>(Enumerable.Where<KeyValuePair<string, DateTime>>(this.outgoingGifts, (KeyValuePair<string, DateTime> pair) => pair.Value > AppDateTime.UtcNow), (KeyValuePair<string, DateTime> p) => p.Key, (KeyValuePair<string, DateTime> p2) => p2.Value);
        }

        private static Config GetConfig()
        {
            // Both branches return the same shared default instance, so the values used are the
            // Config field defaults.
            if (!Application.isPlaying)
            {
                return Config.Default;
            }
            return Config.Default;
        }

        public DateTime NextAvailableGift(string facebookId)
        {
            // DateTime.MinValue means there is no recorded cooldown. The stored time is not pruned
            // first, so it may already lie in the past.
            return (!this.outgoingGifts.ContainsKey(facebookId)) ? DateTime.MinValue : this.outgoingGifts[facebookId];
        }

        public DateTime NextAvailableRequest(string facebookId)
        {
            return (!this.outgoingRequests.ContainsKey(facebookId)) ? DateTime.MinValue : this.outgoingRequests[facebookId];
        }

        public bool IsGiftAvailable(string facebookId)
        {
            // Looks up gifts, which Refresh keys by request id.
            return this.gifts.ContainsKey(facebookId);
        }

        public bool IsRequestAvailable(string facebookId)
        {
            return this.requests.ContainsKey(facebookId);
        }

        public void GetGiftFromEmail(string giftId, Action<bool> callBack)
        {
            // Deletes the request on the server and passes the result to callBack; local lists are
            // not changed.
            this.facebook.Delete(giftId, callBack);
        }

        public Gift ClaimGift(string facebookId)
        {
            // The lookup is in gifts, keyed by request id, and a missing key returns null with no
            // side effects.
            Request request = (!this.gifts.ContainsKey(facebookId)) ? null : this.gifts[facebookId];
            if (request == null)
            {
                return null;
            }
            // The local entry is removed before the delete result is known; Refresh skips the
            // claimed id while the server still returns it.
            this.claimedRequestIds.Add(request.Id);
            this.facebook.Delete(request.Id, null);
            this.gifts.Remove(facebookId);
            Gift gift = new Gift();
            // Amounts come from Config here, unlike the fixed counts in GiftList. A type not
            // listed leaves the Gift with its default fields.
            switch (request.requesType)
            {
                case RequestType.SentEnergy:
                    gift.Count = GetConfig().EnergyGiftCount;
                    gift.GiftType = GiftType.Energy;
                    break;
                case RequestType.SentCoins:
                    gift.GiftType = GiftType.Coin;
                    gift.Count = GetConfig().SoftCurrencyGiftCount;
                    break;
                case RequestType.SentDiamonds:
                    gift.Count = GetConfig().HardCurrencyGiftCount;
                    gift.GiftType = GiftType.Diamond;
                    break;
            }
            if (this.RequestsUpdated != null)
            {
                // Listeners are told of the removal. SaveData is not called here, unlike in
                // ClaimRequest.
                this.RequestsUpdated();
            }
            return gift;
        }

        public int GiftForReferall(IEnumerable<string> referralIds)
        {
            // Example: ReferralGift 3 and two ids give 6. Each item is counted, so a repeated id
            // counts twice.
            return this.ReferralGift * referralIds.Count<string>();
        }

        public Gift CollectGiftForReferrals(IEnumerable<string> referralIds)
        {
            // Removing collected ids from the invite list keeps ReferralsJoined from offering them
            // again. Except also removes any repeats left in the list.
            this.sentInviteIds = this.sentInviteIds.Except(referralIds).ToList<string>();
            // Referral rewards are always paid in diamonds.
            return new Gift(GiftType.Diamond, this.GiftForReferall(referralIds));
        }

        public void InviteFriends(Action<bool> actionResult)
        {
            this.facebook.InviteFriends(this.sentInviteIds.ToArray(), delegate (List<string> invitedIds)
            {
                Debug.Log("Inivited friend ids:" + string.Join(", ", invitedIds.ToArray()));
                // Union merges the new ids with the earlier ones without repeats.
                this.sentInviteIds = this.sentInviteIds.Union(invitedIds).ToList<string>();
                Debug.Log("All friend invited ids:" + string.Join(", ", this.sentInviteIds.ToArray()));
                // Saves only when at least one friend was invited, and reports true in that same
                // case.
                if (invitedIds.Count > 0)
                {
                    this.SaveData();
                }
                if (actionResult != null)
                {
                    actionResult(invitedIds.Count > 0);
                }
            });
        }

        public int GetCountOfType(RequestType requestType)
        {
            // Fixed amounts per resource, the same for an ask and a send of that resource. Any
            // other type gives 0.
            switch (requestType)
            {
                case RequestType.AskForCoins:
                case RequestType.SentCoins:
                    return 100;
                case RequestType.AskForDiamonds:
                case RequestType.SentDiamonds:
                    return 2;
                case RequestType.AskForEnergy:
                case RequestType.SentEnergy:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Holds one name for each of the six stored collections: claimed ids, asks, gifts,
        /// outgoing asks, outgoing gifts and invite ids.
        /// </summary>
        private enum SaveTag
        {
            ClaimedRequests,
            Requests,
            Gifts,
            OutgoingRequests,
            OutgoingGifts,
            SendInviteIds
        }
        [Serializable]
        private class Config
        {
            public bool Enabled = true;
            public int DailyGifts = 3;
            public int DailyRequest = 3;
            public int ReferralGift = 3;
            public int HardCurrencyGiftCount = 2;
            public int SoftCurrencyGiftCount = 100;
            public int EnergyGiftCount = 1;
            /// <summary>
            /// Length of the per-friend cooldown, which is added to the current time when a send is
            /// recorded.
            /// </summary>
            public int RequestIntervalHours = 24;
            /// <summary>
            /// The shared instance that GetConfig returns in every case.
            /// </summary>
            public static readonly Config Default = new Config();
        }
    }
}
