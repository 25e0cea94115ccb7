/*
 * Sends level analytics events as JSON to an external API through a lazily created singleton. init
 * loads the last reported level from secured storage. Every report first records its level there,
 * so payment events, which carry no level of their own, are credited to whichever level was
 * reported most recently. Events for a level with a non-positive id or an empty version still
 * update that stored level but are not sent. relogin drops the instance, so the next Instance
 * access builds a fresh one that needs init again.
 */
using System;
using UnityEngine;

namespace Sources.common.analytics.Levels {
    public class LevelAnalyticsManager {
        const string STORAGE_PLAYER_STATS = "analytics.stats.level";

        private static LevelAnalyticsManager instance;

        private string gameVersion;
        private string platform;

        /// <summary>
        /// init must set this before any report, because updateLastReportedLevel reads its fields;
        /// when nothing is stored, it becomes a default LevelVariantId.
        /// </summary>
        private LevelVariantId lastReportedLevel;

        public void init() {
            this.gameVersion = LoadGame.getGameVersion();
            this.platform = "android";
            this.lastReportedLevel = SecuredKeyValue.read<LevelVariantId>( LevelAnalyticsManager.STORAGE_PLAYER_STATS, null, null );
            if(this.lastReportedLevel == null) {
                this.lastReportedLevel = new LevelVariantId();
            }
        }

        private void updateLastReportedLevel( LevelVariantId newLevel ) {
            // Writes to storage only when the id or version changed, so repeated events on one
            // level cause no write.
            if(newLevel.levelId != this.lastReportedLevel.levelId || newLevel.version != this.lastReportedLevel.version) {
                this.lastReportedLevel = newLevel;
                SecuredKeyValue.write<LevelVariantId>( LevelAnalyticsManager.STORAGE_PLAYER_STATS, this.lastReportedLevel, null );
            }
        }

        public void logOpenLevel( LevelInfo levelInfo ) {
            this.reportSimpleEvent( LevelAnalyticsEvent.LevelOpen, levelInfo );
        }

        public void logLevelWin( LevelInfo levelInfo ) {
            this.reportSimpleEvent( LevelAnalyticsEvent.LevelWin, levelInfo );
        }

        public void logLevelLose( LevelInfo levelInfo, AnalyticsManager.LoseType loseType ) {
            // Only the Gold_bar lose type produces a LevelLose event; every other type returns
            // without reporting.
            if(loseType != AnalyticsManager.LoseType.Gold_bar)
                return;
            this.reportSimpleEvent( LevelAnalyticsEvent.LevelLose, levelInfo );
        }

        public void logInnerMoneyPayment( string product_id, int product_quantity, int price_amount, string price_currency_id,
            RefererCategory referer, string refererId ) {
            if(!AnalyticsManager.Instance.isMovesReferer( referer ))
                return;
            // Uses the stored level rather than one passed in: after logOpenLevel for level 12
            // with version "b", a moves purchase is reported against 12 "b".
            this.reportEvent( LevelAnalyticsEvent.LevelAdditionalMoves, this.lastReportedLevel );
        }

        public void logRealMoneyPayment( string transactionId, string productId, InAppPrice price, PaymentCategory category, 
            INativeProduct full_inapp_product, RefererCategory referer, string refererId ) {
            JSONObject additionalParameters = new JSONObject();
            additionalParameters.set("price", (float) price.amount);
            additionalParameters.set("currency", price.currency);
            this.reportEvent( LevelAnalyticsEvent.Payment, this.lastReportedLevel, additionalParameters );

        }

        private void reportSimpleEvent( LevelAnalyticsEvent eventId, LevelInfo levelInfo ) {
            this.reportEvent( eventId, this.getLevelVariantId( levelInfo ) );
        }

        private LevelVariantId getLevelVariantId( LevelInfo levelInfo ) {
            return new LevelVariantId { 
                levelId = levelInfo.levelId,
                version = levelInfo.version
            };
        }

        private bool shouldReportInfo( LevelVariantId levelVariantId ) {
            return levelVariantId.levelId > 0 && !String.IsNullOrEmpty( levelVariantId.version );
        }

        private void reportEvent( LevelAnalyticsEvent eventId, LevelVariantId levelVariant, JSONObject additionalParameters = null ) {
            this.updateLastReportedLevel( levelVariant );

            // The level has already been remembered at this point, so an event with levelId 0
            // becomes the last reported level even though nothing is sent.
            if(!this.shouldReportInfo(levelVariant))
                return;

            JSONObject json = new JSONObject();
            json.set( "payer", PaymentsManager.Instance.hasMadeRealPayments() );
            json.set( "event", (int) eventId);
            json.set( "level", levelVariant.levelId );
            json.set( "version", levelVariant.version );
            json.set( "gameVersion", this.gameVersion );
            json.set( "platform", this.platform );
            if(additionalParameters != null)
                json.set( "data", additionalParameters );

            Api.Instance.apiAuthRequestExternal( GameConfig.LevelAnalyticsApiUrl, "/play/level-event/", json, new Api.CallbackApi( delegate ( bool success, JSONType result ) {
            } ) );
        }

        public static void relogin() {
            instance = null;
        }

        public static LevelAnalyticsManager Instance {
            get {
                if(instance == null)
                    instance = new LevelAnalyticsManager();

                return instance;
            }
        }
    }
}
