/*
 * Tracks an ordered first-session funnel of steps 1 to 78 in a persisted list of 79 ints. Index 0
 * holds a service tag (1 corrupted, 2 skipped), and a 1 at index i marks step i as done. init
 * loads the list once and settles the install version. logFirstSessionStep then accepts each step
 * once, and only after its predecessor, reporting the time since that predecessor. A gap marks the
 * session skipped and a step below the highest reported one marks it corrupted; either tag, or
 * completing step 78, stops further step logging.
 */
using System.Collections.Generic;
using Sources;
using UnityEngine;

public static class FirstSession
{
	/// <summary>
	/// Valid step ids are 1 to 78; index 78 also serves as the finished marker because step 78 is
	/// the last.
	/// </summary>
	private const int MAX_EVENT_ID = 79;

	private const string STORAGE_ID = "firstSession";
	private const string STORAGE_INSTALL_VERSION = "installVersion";

	private const int CORRUPTED_FLAG = 1;
	private const int SKIPPED_FLAG = 2;
	private const int UNKNOWN_INSTALL_VERSION = -1;


	/**
	 * Special case version reading & saving.
	 */

	// reads install version. always returns actual version saved
	// session may be corrupted or skipped - if so, this version is obsolete
	private static int readSavedInstallVersion()
	{
		return KeyValue.readInt(STORAGE_INSTALL_VERSION, 0);
	}

	private static void setInstallVersion(int version)
	{
		KeyValue.writeInt(STORAGE_INSTALL_VERSION, version);
		installVersion = version;
	}

	public static int getInstallVersion()
	{
		return installVersion;
	}

	public static int getActiveVersion()
	{
		return activeVersion;
	}


	/**
	 * Special cases markup
	 */

	private static bool isFirstSessionCorrupted()
	{
		return (doneMask != null && doneMask[0] == CORRUPTED_FLAG);
	}

	private static bool isFirstSessionSkipped()
	{
		return (doneMask != null && doneMask[0] == SKIPPED_FLAG);
	}

	private static bool isFirstSessionFinished()
	{
		return (doneMask != null && doneMask[MAX_EVENT_ID - 1] == 1);
	}


	private static bool isStepMade(int eventId)
	{
		// Ids outside 1 to 78, and any id before the mask is loaded, count as not made.
		return (doneMask != null && eventId > 0 && eventId < MAX_EVENT_ID) && (doneMask[eventId] == 1);
	}

	public static bool isStepMade(FirstSessionEvent.Info sessionEvent)
	{
		int eventId = sessionEvent.id;
		return isStepMade(eventId);
	}


	// 'public' wrapper around step reporting logic
	public static void logFirstSessionStep(FirstSessionEvent.Info sessionEvent)
	{
		if (isFirstSessionSkipped())
		{
			// Only the first ignored step per process is printed, and only in debug builds.
			if (!debugOutputMade && Debug.isDebugBuild)
			{
				debugOutputMade = true;
				Debug.Log(string.Format("[First Session] ignoring Skipped step\n{0}\t{1}", sessionEvent.id, sessionEvent.title));
			}
			return;
		}
		
		if (isFirstSessionCorrupted())
		{
			if (!debugOutputMade && Debug.isDebugBuild)
			{
				debugOutputMade = true;
				Debug.Log(string.Format("[First Session] ignoring Corrupted step\n{0}\t{1}", sessionEvent.id, sessionEvent.title));
			}
			return;
		}

		if (isFirstSessionFinished())
		{
			// ignore any new logging attempts (for example after force-close during last steps)
			return;
		}

		int eventId = sessionEvent.id;
		// Steps that are already done, out of range, or arrive before init are silently ignored,
		// so repeated reports change nothing.
		if ((doneMask != null && eventId > 0 && eventId < MAX_EVENT_ID) && doneMask[eventId] == 0)
		{
			// ignore steps if previous was skipped - it won't affect any saved step
			if ((eventId > 1) && (doneMask[eventId - 1] == 0))
			{
				// With steps 1 to 4 done, step 6 finds step 5 undone and marks the whole session
				// skipped.
				markFirstSessionAsSkipped(sessionEvent);
				return;
			}
			else if (eventId < lastReportedStep)
			{
				// An undone step below the highest recorded one means the stored mask and the
				// incoming events disagree.
				markFirstSessionAsCorrupted();
				return;
			}
			else if (eventId > lastReportedStep)
			{
				lastReportedStep = eventId;
			}


			doneMask[eventId] = 1;
			saveDoneMask();

			// remember step moment
			long now = TimeUtilsMS.Now;
			// Timestamps live only in memory, so the first step after a restart has no predecessor
			// time and reports -1.
			eventTime[eventId] = now;

			long durationMS = -1;
			// step may occur without timestamp if it's corrupted
			if ((eventId > 1) && (eventTime[eventId - 1] != 0))
			{
				durationMS = now - eventTime[eventId - 1];
			}

			// Positive durations are truncated to 10 ms, so 1234 becomes 1230; -1 stays -1.
			durationMS = roundMiliseconds(durationMS);

			Statistics2.logFirstSessionStep(eventId, sessionEvent.title, durationMS);

			// Step 78 also sends the Completed finish event.
			if (eventId + 1 == MAX_EVENT_ID)
			{
				Statistics2.logFirstSessionFinish(FirstSessionFinishReason.Completed, eventId, sessionEvent.title);
			}
		}
	}

	public static void markFirstSessionAsCorrupted()
	{
		// Skipped and finished sessions keep their state; corruption does not override them.
		if (isFirstSessionSkipped() || isFirstSessionFinished())
		{
			return;
		}
		Statistics2.logServiceEvent("First Session Corrupted");
		setFirstSessionServiceTag(CORRUPTED_FLAG);

		// now corrupted session may ruin:
		// * analytics with duplicate install version
		// * first session itself, by repaeting events
		setInstallVersion(UNKNOWN_INSTALL_VERSION); // no longer reliable

		if (Debug.isDebugBuild)
		{
			Debug.Log("[First Session] Session marked as Corrupted");
		}
	}

	private static void markFirstSessionAsSkipped(FirstSessionEvent.Info sessionEvent)
	{
		if (isFirstSessionCorrupted() || isFirstSessionFinished())
		{
			return;
		}

		Statistics2.logFirstSessionFinish(FirstSessionFinishReason.Skipped, sessionEvent.id, sessionEvent.title);
		setFirstSessionServiceTag(SKIPPED_FLAG);

		if (Debug.isDebugBuild)
		{
			Debug.Log("[First Session] Session marked as Skipped");
		}
	}

	private static void setFirstSessionServiceTag(int tag)
	{
		// Storage is written only when the tag actually changes.
		if ((doneMask != null) && (doneMask[0] != tag))
		{
			doneMask[0] = tag;
			saveDoneMask();
		}
	}

	private static long roundMiliseconds(long ms)
	{
		if (ms > 0)
		{
			ms /= 10;
			ms *= 10;
		}
		return ms;
	}

	private static List<int> doneMask = null;
	/// <summary>
	/// Per-step timestamps that start at zero; zero means no time has been recorded for that step.
	/// </summary>
	private static readonly List<long> eventTime = fillWithZeroes<long>(MAX_EVENT_ID, 0);

	private static bool isInitDone = false;
	/// <summary>
	/// Highest step index found done; a step below it that arrives undone marks corruption.
	/// </summary>
	private static int lastReportedStep = 0;

	private static int installVersion = 0;
	private static int activeVersion = 0;

	private static bool debugOutputMade = false;

	public static void init(int analyticsVersion)
	{
		if (!isInitDone)
		{
			isInitDone = true;
			readDoneMask();
			saveInstallVersion(analyticsVersion);
		}
	}


	// save installation version only on first step reporting
	private static void saveInstallVersion(int analyticsVersion)
	{
		// Until step 1 is made, each init overwrites the stored install version with the current
		// one. After that, or once the session is corrupted (stored value -1), the stored value is
		// only read back.
		activeVersion = analyticsVersion;
		
		if (isFirstSessionCorrupted() || isStepMade(1)) // already saved
		{
			// can't trust saved install version - it's overwritten
			installVersion = readSavedInstallVersion();
		}
		else
		{
			setInstallVersion(analyticsVersion);
		}
	}


	/**
	 * Low-level step save/load to the storage.
	 */
	private static void readDoneMask()
	{
		string stored = KeyValue.readString(STORAGE_ID, (string)null);
		if (stored == null)
		{
			doneMask = createEmptyDoneMask();
		}
		else
		{
			JSONArray json = new JSONArray(stored);
			// A null parse result is replaced by an empty mask, and a stored list shorter than 79
			// is padded with zeros.
			doneMask = JSONArray.readInt(json);
			if (doneMask == null)
			{
				doneMask = createEmptyDoneMask();
			}
			else
			{
				ensureSize<int>(doneMask, MAX_EVENT_ID, 0);
			}
		}
		
		// update max known step
		for (int i = 0; i < doneMask.Count; ++i)
		{
			if (doneMask[i] == 1)
			{
				lastReportedStep = i;
			}
		}
	}

	private static List<int> createEmptyDoneMask() {
		return fillWithZeroes<int>(MAX_EVENT_ID, 0);
	}

	private static void saveDoneMask()
	{
		if (doneMask != null)
		{
			JSONArray json = JSONArray.toArray(doneMask);
			string str = json.ToString();
			KeyValue.writeString(STORAGE_ID, str);
		}
	}


	// creates fixed-length list filled with default values
	private static List<T> fillWithZeroes<T>(int length, T value)
	{
		List<T> res = new List<T>(length);
		for (int i = 0; i < length; ++i)
		{
			res.Add(value);
		}
		return res;
	}

	// increases size if needed
	private static void ensureSize<T>(ICollection<T> arr, int length, T defaultValue)
	{
		while (arr.Count < length)
		{
			arr.Add(defaultValue);
		}
	}
}
