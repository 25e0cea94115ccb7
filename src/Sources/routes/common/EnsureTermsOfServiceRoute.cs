/*
 * Makes sure terms consent is stored before the caller goes on. Consent is any non-empty value
 * stored under one key. Without it, a terms pop-up is shown, and closing it writes the current
 * time under that key, raises a static signal and resumes the caller.
 */
using System;
using UnityEngine.Events;
using Sources.popups.common;

namespace Sources.routes.common
{
	public class EnsureTermsOfServiceRoute
	{
		private const string TERMS_KEY = "terms.privacy.consent";

		private static readonly SignalVoid signalOnTermsApproved = new SignalVoid();

		public static bool hasConsent()
		{
			string value = KeyValue.readString(TERMS_KEY, string.Empty);
			return !string.IsNullOrEmpty(value);
		}

		private static void saveConsent()
		{
			DateTime date = DateTime.Now;
			KeyValue.writeString(TERMS_KEY, date.ToString(System.Globalization.CultureInfo.InvariantCulture));
			signalOnTermsApproved.Invoke();
		}

		private static void askConsent(CallbackVoid callback)
		{
			TermsOfServicePopUp.createPopUp(GameScene.activeScene, (TermsOfServicePopUp popup) =>
			{
				// Any close of the pop-up is stored as consent.
				popup.signalOnClose.AddListener(() =>
				{
					saveConsent();
					callback();
				});
			});
		}

		public static void startRoute(CallbackVoid callback)
		{
			if (hasConsent())
			{
				 callback();
			}
			else
			{
				askConsent(callback);
			}
		}

		public static LoadingTask showConsentLoadingTask()
		{
			return new LoadingTaskSimple((percents, callback) =>
				{
					// This shows the pop-up if it is needed but completes the loading task at
					// once. waitForConsentLoadingTask is the one that holds loading until the
					// signal fires.
					EnsureTermsOfServiceRoute.startRoute(() => {});
					callback();
				}, null);
		}
		
		public static LoadingTask waitForConsentLoadingTask()
		{
			return new LoadingTaskSimple((percents, callback) =>
				{
					if (hasConsent())
					{
						callback();
					}
					else
					{
						UnityAction listener = null;
						// The listener removes itself, so it runs only once. It is declared before
						// it is assigned so the lambda can refer to itself.
						listener = () =>
						{
							signalOnTermsApproved.RemoveListener(listener);
							callback();
						};
						signalOnTermsApproved.AddListener(listener);
					}
				}, null);
		}
	}
}
