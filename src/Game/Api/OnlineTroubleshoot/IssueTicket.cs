/*
 * Keeps one resolved or unresolved flag per OnlineIssue. The test and resolver passes set these
 * flags, and they are read to decide whether anything is still broken; issues that were never
 * recorded count as neither.
 */
using System.Collections.Generic;


namespace Game.Api.OnlineTroubleshoot
{
  class IssueTicket
  {
    readonly Dictionary<OnlineIssue, bool> issuesResolution = new Dictionary<OnlineIssue, bool>();

    public bool hasUnresolvedIssues()
    {
      foreach (var kvp in issuesResolution)
      {
        var issueStatus = kvp.Value;
        if (!issueStatus)
        {
          return true;
        }
      }

      return false;
    }

    public void addResult(OnlineIssue issue, bool isResolved)
    {
      if (isResolved)
        resolve(issue);
      else
        reject(issue);
    }

    public void resolve(OnlineIssue issue)
    {
      issuesResolution[issue] = true;
    }

    public bool isResolved(OnlineIssue issue)
    {
      // The dictionary indexer throws KeyNotFoundException for an issue that was never resolved or
      // rejected.
      return issuesResolution[issue];
    }

    public void reject(OnlineIssue issue)
    {
      issuesResolution[issue] = false;
    }

    public string getUnresolvedListDebug()
    {
      var list = string.Empty;
      foreach (var kvp in issuesResolution)
      {
        var issueType = kvp.Key;
        var issueStatus = kvp.Value;
        if (!issueStatus)
        {
          list += issueType.ToString();
          // Each name is followed by a space, so the result ends with one and is empty when
          // nothing is unresolved.
          list += ' ';
        }
      }

      return list;
    }
  }
}
