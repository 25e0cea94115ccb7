/*
 * Implicitly numbered from zero: InternetConnection 0, BackendAuthorization 1, StoreLoaded 2.
 */
namespace Game.Api.OnlineTroubleshoot
{
    enum OnlineIssue
    {
        InternetConnection,
        BackendAuthorization,
        StoreLoaded
    }
}
