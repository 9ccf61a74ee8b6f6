// Plain stand-in for XNA's Guide: there is no on-screen keyboard here. The request completes at
// once and answers null, as when the player closes the keyboard, so typed text stays as it is.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            IAsyncResult result = new Completed(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return null;
        }

        private class Completed : IAsyncResult
        {
            public Completed(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously => true;
            public bool IsCompleted => true;
        }
    }
}
