/*
 * Asks the player to accept the terms, switching a StateLayout between a terms view and a
 * reconsider view. init sets the title, the underlined link labels and the button handlers, and
 * starts in Terms. Reject moves to Reconsider, Reconsider moves back, and only Accept closes the
 * popup. The two link buttons open the documents in the system browser.
 */
using Sources.DeveloperTools.StateLayout;
using UnityEngine;

namespace Sources.popups.common
{
    public class TermsOfServicePopUp : PopUp {
        [Header("Buttons")]
        public GGButton buttonAccept;
        public GGButton buttonReject;
        public GGButton buttonReconsider;

        public GGButton linkTermsOfService;
        public GGButton linkPrivacyPolicy; 

        public CandyLabel labelTermsOfService;
        public CandyLabel labelPrivacyPolicy;

        public StateLayout stateLayout;

        /// <summary>
        /// Each value names a state of stateLayout, and setState is given these values.
        /// </summary>
        [StateLayoutEnum]
        public enum Mode {
            Terms,
            Reconsider,
        }

        private void init() {
            title = Translation._("Terms of Service");

            linkTermsOfService.signalOnClick.AddListener(onTermsOfServiceClick);
            linkPrivacyPolicy.signalOnClick.AddListener(onPrivacyPolicyClick);
            
            buttonAccept.signalOnClick.AddListener(onAccept);
            buttonReconsider.signalOnClick.AddListener(onReconsider);
            buttonReject.signalOnClick.AddListener(onReject);
            
            // Wrapped in underline tags so the label text reads as a link.
            labelTermsOfService.text = createLink(Translation._("Terms of Service"));
            labelPrivacyPolicy.text = createLink(Translation._("Privacy Policy"));
            
            stateLayout.setState(Mode.Terms);
        }

        private string createLink(string text) {
            return "[u]" + text + "[/u]";
        }

        private void onAccept() {
            hideInitiated();
        }
        
        /// <summary>
        /// Rejecting does not close the popup; it only switches to the Reconsider state.
        /// </summary>
        private void onReject() {
            stateLayout.setState(Mode.Reconsider);
        }
        
        private void onReconsider() {
            stateLayout.setState(Mode.Terms);
        }
        
        private void onPrivacyPolicyClick() {
            Application.OpenURL("https://studio.example/privacy-policy/");
        }

        private void onTermsOfServiceClick() {
            Application.OpenURL("https://studio.example/terms-of-use/");
        }

        public static void createPopUp (GameScene parent, Callback<TermsOfServicePopUp> callback = null) {
            openPopUp<TermsOfServicePopUp>(parent, "TermsOfServicePopUp", (popup) => {
                popup.init();
                
                // The callback is optional; a null one is skipped.
                callback?.Invoke(popup);
            });
        }
    }
}
