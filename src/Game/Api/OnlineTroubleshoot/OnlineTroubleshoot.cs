/*
 * Diagnoses and repairs online problems with one IssueTicket in two asynchronous passes. First the
 * tests record a result for internet, backend authorization and store; then the resolvers try to
 * fix backend authorization and the store. The caller gets true only if no recorded issue is left
 * unresolved. Steps run strictly one after another, each starting when the previous one calls
 * back. Internet connection has no resolver, so being offline always yields false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Api.OnlineTroubleshoot
{
    public static class OnlineTroubleshoot
    {
        /// <summary>
        /// All three tests finish before any resolver runs, which the resolvers rely on because
        /// they read these entries through the throwing indexer.
        /// </summary>
        static readonly List<IssueTicketAsyncFunction> tests = new List<IssueTicketAsyncFunction>()
        {
            checkInternetConnection,
            checkBackendAuthorization,
            checkStoreConnection
        };

        /// <summary>
        /// Each resolver skips its work when its own issue is already resolved or the internet test
        /// failed.
        /// </summary>
        static readonly List<IssueTicketAsyncFunction> issueResolvers = new List<IssueTicketAsyncFunction>()
        {
            resolveBackendAuthorization,
            resolveStoreConnection
        };

        public static void tryFixOnlineIssue(CallbackSuccess callback)
        {
            indetifyIssues(delegate(IssueTicket ticket) { resolveIssues(ticket, callback); });
        }

        static void resolveIssues(IssueTicket ticket, CallbackSuccess callback)
        {
            Debug.Log("[OnlineTroubleshoot] Trying to resolve issues: " + ticket.getUnresolvedListDebug());
            runTicketProcessingList(ticket, issueResolvers, delegate
            {
                bool isStillBroken = ticket.hasUnresolvedIssues();
                if (isStillBroken)
                {
                    Debug.Log("[OnlineTroubleshoot] Remaining issues: " + ticket.getUnresolvedListDebug());
                }
                else
                {
                    Debug.Log("[OnlineTroubleshoot] All issues resolved");
                }

                callback(!isStillBroken);
            });
        }


        static void indetifyIssues(CallbackIssueTicket callback)
        {
            var ticket = new IssueTicket();
            runTicketProcessingList(ticket, tests, delegate { callback(ticket); });
        }

        static void runTicketProcessingList(IssueTicket ticket, IList<IssueTicketAsyncFunction> fnList,
            CallbackVoid callback)
        {
            // nextTask lives in the closure. With three functions, runNext is entered four times,
            // and the fourth entry sees 3 >= 3 and calls the final callback. An empty list calls
            // it at once, and a function that never calls back stops the chain.
            var nextTask = 0;
            // Declared as null first so the delegate can refer to itself.
            CallbackVoid runNext = null;
            runNext = delegate
            {
                if (nextTask >= fnList.Count)
                {
                    callback();
                    return;
                }

                var test = fnList[nextTask];
                nextTask++;
                test(ticket, runNext);
            };
            runNext();
        }

        static void checkInternetConnection(IssueTicket ticket, CallbackVoid callback)
        {
            ApiOnline.runOnlineCheck(delegate(bool isOnline)
            {
                ticket.addResult(OnlineIssue.InternetConnection, isOnline);
                callback();
            });
        }

        static void checkBackendAuthorization(IssueTicket ticket, CallbackVoid callback)
        {
            BackendAuthorization.checkIfBackendIsAuthorized(delegate(bool isAuthorized)
            {
                ticket.addResult(OnlineIssue.BackendAuthorization, isAuthorized);
                callback();
            });
        }

        static void checkStoreConnection(IssueTicket ticket, CallbackVoid callback)
        {
            StoreConnector.isStoreLoadedAndReady(delegate(bool isReady)
            {
                ticket.addResult(OnlineIssue.StoreLoaded, isReady);
                callback();
            });
        }

        static void resolveBackendAuthorization(IssueTicket ticket, CallbackVoid callback)
        {
            BackendAuthorization.resolveIssue(ticket, callback);
        }

        static void resolveStoreConnection(IssueTicket ticket, CallbackVoid callback)
        {
            StoreConnector.resolveIssue(ticket, callback);
        }
    }
}
