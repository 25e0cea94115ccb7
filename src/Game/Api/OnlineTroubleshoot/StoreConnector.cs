/*
 * Checks store readiness as PaymentProvider.Instance.isSupported. When the store issue is open and
 * the internet test passed, it tries to initialize the payment provider and marks the store issue
 * resolved if initialization succeeds.
 */
namespace Game.Api.OnlineTroubleshoot
{
    internal static class StoreConnector
    {
        public static void isStoreLoadedAndReady(CallbackSuccess callback)
        {
            var isSupported = PaymentProvider.Instance.isSupported;
            callback(isSupported);
        }

        public static void resolveIssue(IssueTicket ticket, CallbackVoid callback)
        {
            if (ticket.isResolved(OnlineIssue.StoreLoaded))
            {
                callback();
                return;
            }

            if (!ticket.isResolved(OnlineIssue.InternetConnection))
            {
                callback();
                return;
            }

            if (!PaymentProvider.Instance.isSupported)
            {
                PaymentProvider.Instance.init(delegate(bool success)
                {
                    if (success)
                    {
                        ticket.resolve(OnlineIssue.StoreLoaded);
                    }

                    callback();
                });
            }
            else
            {
                // The provider already reports support, so the ticket entry is left unchanged.
                callback();
            }
        }
    }
}
