// Stand-in for the Facebook SDK (Facebook.Unity): sign-in as the user named by GAME_FB_USER_ID / GAME_FB_USER_NAME.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
    }

    public static class FB
    {
        public const string UserIdVariable = "GAME_FB_USER_ID";
        public const string UserNameVariable = "GAME_FB_USER_NAME";

        public static readonly List<string> AppEvents = new List<string>();

        private static string userId;
        private static string userName;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return userId != null; }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            AppEvents.Add("fb_mobile_activate_app");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Signs in without a dialog and ignores the permissions; an unset or empty
            // GAME_FB_USER_ID gives a cancelled result, where the Facebook SDK asks the user.
            string id = Environment.GetEnvironmentVariable(UserIdVariable);
            var result = new Result();
            if (string.IsNullOrEmpty(id))
            {
                result.Cancelled = true;
            }
            else
            {
                userId = id;
                userName = Environment.GetEnvironmentVariable(UserNameVariable) ?? "";
                result.ResultDictionary["user_id"] = userId;
            }
            callback?.Invoke(result);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            // Only a GET of me is answered, with slashes and any query string dropped; any other
            // Graph query throws here, where the SDK sends it to the Graph API.
            string path = query.Split('?')[0].Trim('/');
            if (path != "me" || method != HttpMethod.GET)
            {
                throw new NotSupportedException("Graph query not served by the stand-in: " + query);
            }
            var result = new Result();
            if (IsLoggedIn)
            {
                result.ResultDictionary["id"] = userId;
                result.ResultDictionary["name"] = userName;
            }
            else
            {
                result.Error = "An active access token must be used to query information about the current user.";
            }
            callback?.Invoke(result);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            // Reports a post without showing a share dialog and ignores every argument.
            var result = new Result();
            result.ResultDictionary["posted"] = true;
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var result = new Result();
            result.ResultDictionary["request"] = Guid.NewGuid().ToString("N");
            callback?.Invoke(result);
        }

        public static void LogAppEvent(string logEvent)
        {
            AppEvents.Add(logEvent);
        }
    }
}
