// Stand-in for the Firebase app core (Firebase.FirebaseApp dependency check) and Firebase.Extensions.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message)
        {
        }
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Always returns Available; Firebase checks Google Play services on Android.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            // Runs the continuation on the thread that completes the task instead of queuing it
            // for the Unity main thread.
            return task.ContinueWith(t => Logged(() => continuation(t)), TaskContinuationOptions.ExecuteSynchronously);
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(t => Logged(() => continuation(t)), TaskContinuationOptions.ExecuteSynchronously);
        }

        private static void Logged(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                UnityEngine.Engine.Exceptions.Add(e);
                UnityEngine.Debug.LogError(e);
            }
        }
    }
}
