/*
 * Delegate signatures: one takes an IssueTicket with a CallbackVoid, the other receives an
 * IssueTicket.
 */
namespace Game.Api.OnlineTroubleshoot
{
    delegate void IssueTicketAsyncFunction(IssueTicket ticket, CallbackVoid callback);

    delegate void CallbackIssueTicket(IssueTicket issues);
}
