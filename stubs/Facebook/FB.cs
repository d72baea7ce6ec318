// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity; not available here), as a sign-in
// service on which no account is signed in: Init succeeds, login answers cancelled with an error, and
// every Graph call, app request and share answers with that error. Each answer comes asynchronously,
// in the next frame, after its Update calls (UnityEngine.Engine.Updated). Only a test may sign an account in
// (FB.SignInForTest), whose Graph calls then answer with the data that the test gives; a new start signs it out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }
    public interface IShareResult : IResult { }

    // What the SDK answers while nobody is signed in: no data, only the error (and, for login, cancelled).
    class NotSignedInResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get { return "No Facebook account is signed in on this device."; } }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get { return null; } }
        public Texture2D Texture { get { return null; } }
        public IEnumerable<string> To { get { return null; } }
    }

    class SignedInResult : IGraphResult
    {
        public string Error { get { return null; } }
        public bool Cancelled { get { return false; } }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get { return null; } }
    }

    public static class FB
    {
        static Func<string, HttpMethod, IDictionary<string, object>> graphForTest;
        static FB() => Engine.Booted += () => graphForTest = null;
        public static void SignInForTest(Func<string, HttpMethod, IDictionary<string, object>> graph) => graphForTest = graph;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return graphForTest != null; } }

        public static void Init(InitDelegate onInitComplete = null)
        {
            Engine.Later(() => { IsInitialized = true; if (onInitComplete != null) onInitComplete(); });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Answer(callback, new NotSignedInResult { Cancelled = true });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (graphForTest != null) { Answer(callback, new SignedInResult { ResultDictionary = graphForTest(query, method) }); return; }
            Answer(callback, new NotSignedInResult());
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, new NotSignedInResult());
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Answer(callback, new NotSignedInResult());
        }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null) Engine.Later(() => callback(result));
        }
    }
}
