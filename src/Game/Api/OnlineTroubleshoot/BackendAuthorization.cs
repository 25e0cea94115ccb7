/*
 * Checks and repairs backend authorization for the online troubleshooter. The check just reports
 * Api.Instance.isOnline. The resolver does nothing when the issue is already resolved or the
 * internet check failed; otherwise it re-authenticates, but only for players who have authorized
 * before, switching to online mode and resolving the ticket on success. Every path calls the
 * callback exactly once.
 */
namespace Game.Api.OnlineTroubleshoot
{
  static class BackendAuthorization
  {
    public static void checkIfBackendIsAuthorized(CallbackSuccess callback)
    {
      if (global::Api.Instance.isOnline)
        callback(true);
      else
        callback(false);
    }

    static void tryToGoOnline(CallbackSuccess callback)
    {
      global::Api.Instance.authenticate(ApiLoading.getAuthData(), callback);
    }

    public static void resolveIssue(IssueTicket ticket, CallbackVoid callback)
    {
      // isResolved throws for issues not yet recorded, so both this issue and InternetConnection
      // must have been tested before this runs.
      if (ticket.isResolved(OnlineIssue.BackendAuthorization))
      {
        callback();
        return;
      }

      if (!ticket.isResolved(OnlineIssue.InternetConnection))
      {
        callback();
        return;
      }
      if (global::Api.Instance.hasAuthorizedAtLeastOnce())
      {
        UnityEngine.Debug.Log("Trying to authorize through backend");
        tryToGoOnline(delegate(bool isSuccess)
        {
          if (isSuccess)
          {
            ApiOnline.setOnlineMode();
            ticket.resolve(OnlineIssue.BackendAuthorization);
          }

          UnityEngine.Debug.Log("Reathorize result=" + isSuccess);

          callback();
        });
        return;
      }
      Statistics2.logServiceEvent("OnlineTroubleshoot First Login Skip");
      callback();
    }
  }
}
