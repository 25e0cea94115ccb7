using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        #region Fyber Callback

        // This is intended for Fyber users. You can create your own user IDs
        // to the game and pass them back to the Fyber SDK here.
        // Learn more --  https://developer.fyber.com/docs/unity/test-suite
        public override string GetFyberUserId()
        {
            string userId = string.Empty;
            return userId;
        }

        #endregion
    }
}
