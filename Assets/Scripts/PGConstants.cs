/*
 * Holds the app's settings: server and asset-bundle endpoints, prices and timers for game systems,
 * app version strings, social and support links, language names and saved-preference keys. Most
 * numbers are static fields and most strings are const. A few helpers derive values from them:
 * GetConvertIntAppVersion turns the dotted versions into integers, and the support link is picked
 * from Localization.language by exact match against the LANGUAGE_* names. The friend reward fields
 * have no initial value.
 */
using UnityEngine;
using System;

public class PGConstants {

    #region ***** Debuging *****

    /// <summary>
    /// Declared static rather than const, like most numeric settings here, so it can be changed at
    /// runtime and callers read the current value instead of a copy compiled into them.
    /// </summary>
    public static bool DEBUGGING_MODE = true;

    #endregion

    #region ***** Api *****
    
        public static int API_REQUEST_TIMEOUT = 30;

        /// <summary>
        /// Each host repeats the version segment held in API_VERSION inside its own literal, so
        /// changing API_VERSION alone does not change these request paths.
        /// </summary>
        public const string LOCAL_HOST = "http://203.0.113.10:8008/api/10000/";
        public const string DEVELOP_HOST = "http://midgard.studio.example:8008/api/10000/";
        public const string TEST_HOST = "http://192.168.1.200:8008/api/10000/";
        public const string LIVE_HOST = "http://app.pg.portal.example:8008/api/10000/";

        public const string API_VERSION = "10000";

        public const string BUNDLE_PATH = "assets/assetbundles/assetdata/";
        /// <summary>
        /// Unlike the API hosts this is static, not const, so it can be replaced at runtime;
        /// BUNDLE_PATH is kept as a separate string.
        /// </summary>
        public static string BUNDLE_HOST = "http://203.0.113.10:8888/asset_bundle/";

    #endregion
    
    
    #region ***** Revive *****

        public static int GAMEPLAY_REVIVE_BEGIN_DIAMOND_PRICE = 5;
        public static int GAMEPLAY_REVIVE_INCREASE_DIAMOND_PRICE = 3;

        public static int GAMEPLAY_REVIVE_BEGIN_BUFF_VALUE = 15;
        public static int GAMEPLAY_REVIVE_INCREASE_BUFF_VALUE = 5;

    #endregion

    #region ***** Wallet *****

        public static int MAXWALLET_PAYMENT = 2;
        public static int TRAINING_QUICK_FINISH_SECONDS_PER_DIAMOND = 100;

    #endregion

    #region ***** Guardian slot unlock *****

        /// <summary>
        /// Only the second and third slots have unlock prices and level requirements, in both
        /// diamonds and coins; there are no entries for the first of the MAX_GUARDIAN_SLOT slots.
        /// </summary>
        public static int MAX_GUARDIAN_SLOT = 3;

        public static int SECOND_GUARDIAN_SLOT_UNLOCK_DIAMOND_PRICE = 10;
        public static int THIRD_GUARDIAN_SLOT_UNLOCK_DIAMOND_PRICE = 30;
        public static int SECOND_GUARDIAN_SLOT_UNLOCK_COIN_PRICE = 5000;
        public static int THIRD_GUARDIAN_SLOT_UNLOCK_COIN_PRICE = 18000;
        public static int SECOND_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED = 10;
        public static int THIRD_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED = 20;

    #endregion

    #region ***** Energy *****

        public static int ENERGY_INCREASE_TIME_SECONDS_PER_ENERGY = 30;
        public static int TREASURE_BOOST_MULTIPLIER = 2;
        public static int TREASURE_BOOST_PRICE = 5;

    #endregion

    #region ***** Secret Shop *****

        public static int SECRET_SHOP_UNLOCK_DIAMOND_PRICE = 100;

    #endregion

    #region ***** Gacha *****

        /// <summary>
        /// Only the Magic and Gold gachas have free timers, the same two types for which
        /// PlayerFreeGacha stores timestamps.
        /// </summary>
        public static int FREE_MAGIC_GACHA_TIME = 300;
        public static int FREE_GOLD_GACHA_TIME = 3600;

        public static int MAGIC_GACHA_PURCHASE_PRICE = 5000;
        public static int GOLD_GACHA_PURCHASE_PRICE = 10;
        public static int SOULSTONE_GACHA_PURCHASE_PRICE = 10;
        public static int MYSTIC_GACHA_PURCHASE_PRICE = 3000;

    #endregion

    #region ***** Gamplay *****

        /// <summary>
        /// These two are fractions of one (0.30, 0.20), whereas the STAGE_EXP_*_PERCENT values
        /// below are whole numbers (50, 75, 100); keep each value's scale when changing it.
        /// </summary>
        public static float GAMEPLAY_HP_CONDITION_PERCENT = 0.30f;
        public static float GAMEPLAY_MP_SUPPORT_PERCENT = 0.20f;
        public static float API_MINIMUM_WAITING_TIME = 0.1f;
        public static int API_RETRIES_MAXIMUM_TIME = 3;

        public static int GAMEPLAY_HEALRATE_CHAIN_BONUS = 50;
        public static int GAMEPLAY_HEALRATE_COMBO_BONUS = 100;
        public static int GAMEPLAY_MANARATE_CHAIN_BONUS = 50;
        public static int GAMEPLAY_MANARATE_COMBO_BONUS = 100;
        public static int GAMEPLAY_GUARDIANRATE_CHAIN_BONUS = 50;
        public static int GAMEPLAY_GUARDIANRATE_COMBO_BONUS = 100;
        public static int GAMEPLAY_ENEMY_GROWTH_RATE = 5;

    #endregion

    #region ***** Shop *****

        public static int SHOP_REFRESH_DIAMOND_PRICE = 10;
        public static int SECRET_SHOP_REFRESH_DIAMOND_PRICE = 10;

        public static int MAX_SELL_ITEM = 10;
        public static int MAX_WALLET_STEP_DIAMOND_PRICE = 1;
        public static int MAX_WALLET_INCREASE_PER_STEP = 200;

    #endregion

    #region Treasure

        public static int TREASURE_RESPIN_PRICE_FIRST = 1;
        public static int TREASURE_RESPIN_PRICE_SECOND = 5;
        public static int TREASURE_RESPIN_PRICE_THIRD = 20;
    #endregion

    #region ***** Stage *****

        public static int STAGE_EXP_ONE_STAR_PERCENT = 50;
        public static int STAGE_EXP_TWO_STAR_PERCENT = 75;
        public static int STAGE_EXP_THREE_STAR_PERCENT = 100;

    #endregion

    #region ***** Version *****
    
        /// <summary>
        /// Kept as dotted const strings; the _INT properties below derive integers from them, so
        /// 1.0.4 becomes 10004.
        /// </summary>
        public const string ANDROID_APP_VERSION = "1.0.4";
        public const string IOS_APP_VERSION = "1.0.4";

        public const string JALNOREX_SDK_PARTNER_CODE = "YOUR_PARTNER_CODE";

        /// <summary>
        /// Parsed again on every read, so it throws the same exceptions as GetConvertIntAppVersion
        /// if the string is not dotted digits.
        /// </summary>
        public static int ANDROID_APP_VERSION_INT {
            get { return GetConvertIntAppVersion(ANDROID_APP_VERSION); }
        }

        public static int IOS_APP_VERSION_INT {
            get { return GetConvertIntAppVersion(IOS_APP_VERSION); }
        }

    #endregion

    #region ***** Social *****

    /// <summary>
    /// ------- LINE ------
    /// </summary>
    /// 

        public const string LINE_BASE_SCHEMA_ANDROID = "line://msg/text/";
        /// <summary>
        /// The base prefixes differ by platform: the Android one is a custom scheme and the iOS one
        /// is a web link.
        /// </summary>
        public const string LINE_BASE_SCHEMA_IOS = "http://line.me/R/msg/text/";


        public const string LINE_SCHEMA_ANDROID = "jp.naver.line.android";
        public const string LINE_SCHEMA_IOS = "jp.naver.line.ios";

        public const string LINE_STORE_ANDROID = "https://play.google.com/store/apps/details?id=jp.naver.line.android";
        public const string LINE_STORE_IOS = "https://itunes.apple.com/EN/app/line/id443904275";


    /// <summary>
    /// ------- FACEBOOK ------
    /// </summary>
    /// 

        public const string FACEBOOK_FANPAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
        public const string FACEBOOK_APP_LINK_URL = "https://fb.me/YOUR_APP_LINK_ID";
        public const string FACEBOOK_SHARE_URL = "http://puzzleguardians.portal.example/th/index.html";
        public const string FACEBOOK_PHOTO_URL = "http://auto-pg.portal.example/images/pg_icon_200x200.png";

    /// <summary>
    /// ------- Helpcenter ------
    /// </summary>
    /// 

        public const string COSTOMER_SUPPORT_URL_TH = "https://member.portal.example/ibox/PuzzleGuardianTH.aspx";
        public const string COSTOMER_SUPPORT_URL_EN = "https://member.portal.example/ibox/PuzzleGuardianEN.aspx";
        public const string COSTOMER_SUPPORT_URL_CN = "https://member.portal.example/ibox/PuzzleGuardianCN.aspx";
        public const string COSTOMER_SUPPORT_URL_VN = "https://member.portal.example/ibox/PuzzleGuardianVN.aspx";
        public const string COSTOMER_SUPPORT_URL_ID = "https://member.portal.example/ibox/PuzzleGuardianID.aspx";

        /// <summary>
        /// Starts from the English link and overrides it for Thai, Vietnamese, Indonesian and
        /// Chinese; Japanese, Korean and any unmatched value get the English link.
        /// </summary>
        public static string COSTOMER_SUPPORT_URL
        {
            get
            {
                string result = COSTOMER_SUPPORT_URL_EN;

                switch (Localization.language)
                {
                    // The case labels can use LANGUAGE_* only because those are const; the match
                    // is an exact, case-sensitive string compare, so a value such as thai also
                    // gets English.
                    case LANGUAGE_TH:
                        result = COSTOMER_SUPPORT_URL_TH;
                        break;
                    case LANGUAGE_VN:
                        result = COSTOMER_SUPPORT_URL_VN;
                        break;
                    case LANGUAGE_ID:
                        result = COSTOMER_SUPPORT_URL_ID;
                        break;
                    case LANGUAGE_CN:
                        result = COSTOMER_SUPPORT_URL_CN;
                        break;
                }

                return result;
            }
        }

    #endregion

    #region ***** Term & Condition, Privacy Policy *****

        public const string TERM_AND_CONDITION_TH = "http://puzzleguardians.portal.example/th/Terms-and-Conditions-of-Use";
        public const string TERM_AND_CONDITION_EN = "http://puzzleguardians.portal.example/en/Terms-and-Conditions-of-Use/";

        public const string PRIVACY_POLICY_TH = "http://puzzleguardians.portal.example/th/privacy-policy";
        public const string PRIVACY_POLICY_EN = "http://puzzleguardians.portal.example/en/privacy-policy/";

    #endregion

    #region ***** Language *****

        /// <summary>
        /// These names are compared against Localization.language in COSTOMER_SUPPORT_URL, so
        /// renaming one changes which support link that language gets.
        /// </summary>
        public const string LANGUAGE_TH = "Thai";
        public const string LANGUAGE_EN = "English";
        public const string LANGUAGE_JP = "Japanese";
        public const string LANGUAGE_KR = "Korean";
        public const string LANGUAGE_VN = "Vietnamese";
        public const string LANGUAGE_ID = "Indonesian";
        public const string LANGUAGE_CN = "Chinese";
        /// <summary>
        /// Set by hand; it equals the seven LANGUAGE_* constants above but is not computed from
        /// them, so adding a language means updating it.
        /// </summary>
        public static int LANGUAGE_COUNT = 7;

    #endregion

    #region ***** Friend *****
        
        /// <summary>
        /// With no initializers, each reads as 0 until some code assigns it.
        /// </summary>
        public static int FRIEND_CODE_REDEEMER_DIAMOND_REWARD;
        public static int FRIEND_CODE_RECEIVER_SPECIAL_DIAMOND_REWARD;
        public static int FRIEND_CODE_RECEIVER_NORMAL_DIAMOND_REWARD;
        public static int FRIEND_CODE_RECEIVER_MAX_COUNT;
        public static int FRIEND_CODE_RECEIVER_SPECIAL_COUNT;
        public static int FRIEND_GIFT_ENERGY_TIME;
        public static int FRIEND_HELP_TIME;

    #endregion

    #region ***** Object Set *****

    //==== Player Prefs Key =====
        public const string PREF_USER_ID = "5123450618934";
        /// <summary>
        /// Keys for saved player preferences; changing a key string leaves values saved under the
        /// old key unreachable.
        /// </summary>
        public const string PREF_BGM_ACTIVE_KEY = "bgmActiveKey";
        public const string PREF_SFX_ACTIVE_KEY = "sfxActiveKey";
        public const string PREF_HINT_ACTIVE_KEY = "hintActiveKey";

        public const string PREF_LOCALIZATION = "SET_LANGUAGE";


        public const string TAG_MAIN = "Main";
        public const int ATTACK_SORT_LAYER = 100;

        public const string DRANEMEX_LSSCHEME = "dranemex";
        public const string DRANEMEX_URLSCHEME = "portal05";


    #endregion

    #region ***** Vungle Advert *****

        public const string VUNGLE_ANDROID_KEY = "YOUR_VUNGLE_ANDROID_APP_ID";
        public const string VUNGLE_IOS_KEY = "YOUR_VUNGLE_IOS_APP_ID";

    #endregion

    #region ***** Method *****

        /// <summary>
        /// Joins the dot-separated parts into one integer: the first part as written, each later
        /// part padded to at least two digits. For example, 1.0.4 gives 1, 00, 04 and then 10004,
        /// and 1.12.3 gives 11203. An empty or non-numeric part makes int.Parse throw
        /// FormatException, and a result beyond int range throws OverflowException.
        /// </summary>
        public static int GetConvertIntAppVersion(string appVersionToConvert)
        {
            string[] temp = appVersionToConvert.Split('.');
            string result = string.Empty;

            for (int i = 0; i < temp.Length; i++)
            {
                int convert = int.Parse(temp[i]);
                // The {0:00} format pads 4 to 04, so for parts below 100, 1.2.10 (10210) still
                // compares above 1.2.9 (10209).
                result += (i == 0) ? convert.ToString() : string.Format("{0:00}", convert);
            }

            int resultInt = int.Parse(result);
            return resultInt;
        }
        
        /// <summary>
        /// Returns IOS_APP_VERSION on every platform; both version strings hold the same value, so
        /// the result matches either one.
        /// </summary>
        public static string GetAppVersion()
        {
            string result = IOS_APP_VERSION;

            return result;
        }

        /// <summary>
        /// Returns OsType.Android without any platform check.
        /// </summary>
        public static OsType GetOsType()
        {
            OsType result = OsType.Android;

            return result;
        }

    #endregion
}
