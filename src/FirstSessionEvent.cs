/*
 * Fixed catalogue of first-session funnel steps, each an Info pairing a title equal to its field
 * name with a numeric step id. Ids rise with the order of the steps from 1 through 78, and
 * alternative outcomes of one step share an id, so an id names a step rather than a single event
 * and only the title tells outcomes apart. The Info objects are created once by the static
 * initializer and shared by reference with every caller.
 */
using UnityEngine;

public static class FirstSessionEvent
{
    /// <summary>
    /// LastId is a separate constant and is not computed from the entries; the highest id assigned
    /// below is 78.
    /// </summary>
    public const int LastId = 79;
    /// <summary>
    /// Ids 1 to 5 cover opening the game and the social SDK init and log-in check; id 5 is held by
    /// a placeholder named SkippedStep5.
    /// </summary>
    public static readonly Info OpenGame = new Info("OpenGame", 1);
    public static readonly Info SocialSDK_Init = new Info("SocialSDK_Init", 2);
    public static readonly Info SocialSDK_LogInCheck = new Info("SocialSDK_LogInCheck", 3);
    public static readonly Info SocialSDK_LogInCheckFinished = new Info("SocialSDK_LogInCheckFinished", 4);
    public static readonly Info SkippedStep5 = new Info("SkippedStep5", 5);
		
    /// <summary>
    /// Loading stage, ids 6 to 17: the online check and authorisation each end on one id whatever
    /// the outcome, with 7 shared by the online and offline finish and 9 by the success and both
    /// failure finishes.
    /// </summary>
    public static readonly Info Loading_OnlineCheck_Start = new Info("Loading_OnlineCheck_Start", 6);
    public static readonly Info Loading_OnlineCheck_FinishOnline = new Info("Loading_OnlineCheck_FinishOnline", 7);
    public static readonly Info Loading_OnlineCheck_FinishOffline = new Info("Loading_OnlineCheck_FinishOffline", 7);
    public static readonly Info Loading_Auth_Start = new Info("Loading_Auth_Start", 8);
    public static readonly Info Loading_Auth_FinishSuccess = new Info("Loading_Auth_FinishSuccess", 9);
    public static readonly Info Loading_Auth_FinishFailOnline = new Info("Loading_Auth_FinishFailOnline", 9);
    public static readonly Info Loading_Auth_FinishFailOffline = new Info("Loading_Auth_FinishFailOffline", 9);
    public static readonly Info Loading_World_Start = new Info("Loading_World_Start", 10);
    public static readonly Info Loading_World_Finish = new Info("Loading_World_Finish", 11);
    public static readonly Info Loading_Friends_VendorDone = new Info("Loading_Friends_VendorDone", 12);
    public static readonly Info Loading_FriendsDone = new Info("Loading_FriendsDone", 13);
    public static readonly Info Loading_InitManagers = new Info("Loading_InitManagers", 14);
    public static readonly Info Loading_Resources_Common = new Info("Loading_Resources_Common", 15);
    public static readonly Info Loading_Resources_ActiveCollection = new Info("Loading_Resources_ActiveCollection", 16);
    public static readonly Info Loading_Finished = new Info("Loading_Finished", 17);
		
    /// <summary>
    /// Story and initial dialog, ids 18 to 23, one entry per id.
    /// </summary>
    public static readonly Info GameStory_Loading = new Info("GameStory_Loading", 18);
    public static readonly Info GameStory_Started = new Info("GameStory_Started", 19);
    public static readonly Info GameStory_Finished = new Info("GameStory_Finished", 20);

    public static readonly Info InitialDialog_StartLoading = new Info("InitialDialog_StartLoading", 21);
    public static readonly Info InitialDialog_DialogStart = new Info("InitialDialog_DialogStart", 22);
    public static readonly Info InitialDialog_DialogFinished = new Info("InitialDialog_DialogFinished", 23);

    /// <summary>
    /// First level, ids 24 to 32: the aim highlight finishing and skipping step two both record 28.
    /// </summary>
    public static readonly Info Level1_StartLoading = new Info("Level1_StartLoading", 24);
    public static readonly Info Level1_TutorialStarted = new Info("Level1_TutorialStarted", 25);
    public static readonly Info Level1_Move1_Made = new Info("Level1_Move1_Made", 26);
    public static readonly Info Level1_Move1_AnimationFinished = new Info("Level1_Move1_AnimationFinished", 27);
    public static readonly Info Level1_AimHighLight_Finish = new Info("Level1_AimHighLight_Finish", 28);
    public static readonly Info Level1_SkipStep2 = new Info("Level1_SkipStep2", 28);
    public static readonly Info Level1_Move2_Made = new Info("Level1_Move2_Made", 29);
    public static readonly Info Level1_Move2_AnimationFinished = new Info("Level1_Move2_AnimationFinished", 30);
    public static readonly Info Level1_FinishAim = new Info("Level1_FinishAim", 31);
    public static readonly Info Level1_Win = new Info("Level1_Win", 32);
		
    /// <summary>
    /// First task, ids 33 to 37: 36 is shared by opening the pop-up and its two skip variants, and
    /// 37 by four ways of starting the task.
    /// </summary>
    public static readonly Info Task1_Loading = new Info("Task1_Loading", 33);
    public static readonly Info Task1_StartDialog = new Info("Task1_StartDialog", 34);
    public static readonly Info Task1_HighlightTaskButton = new Info("Task1_HighlightTaskButton", 35);
    public static readonly Info Task1_PopUpOpened = new Info("Task1_PopUpOpened", 36);
    public static readonly Info Task1_PopUpOpened_Skip = new Info("Task1_PopUpOpened_Skip", 36);
    public static readonly Info Task1_PopUpOpened_UnknownSkip = new Info("Task1_PopUpOpened_UnknownSkip", 36);
    public static readonly Info Task1_Start = new Info("Task1_Start", 37);
    public static readonly Info Task1_Start_Skip = new Info("Task1_Start_Skip", 37);
    public static readonly Info Task1_Start_NotOpenedPopUp = new Info("Task1_Start_NotOpenedPopUp", 37);
    public static readonly Info Task1_Start_UnknownSkip = new Info("Task1_Start_UnknownSkip", 37);
		
    /// <summary>
    /// Second level, ids 38 to 46: four different routes into the tutorial all record 38.
    /// </summary>
    public static readonly Info Level2_OpenTutorial_AfterTask = new Info("Level2_OpenTutorial_AfterTask", 38);
    public static readonly Info Level2_OpenTutorial_AfterPopUp = new Info("Level2_OpenTutorial_AfterPopUp", 38);
    public static readonly Info Level2_OpenTutorial_AfterSkip = new Info("Level2_OpenTutorial_AfterSkip", 38);
    public static readonly Info Level2_OpenTutorial_UnkownSkip = new Info("Level2_OpenTutorial_UnkownSkip", 38);
    public static readonly Info Level2_PopUp_Opened = new Info("Level2_PopUp_Opened", 39);
    public static readonly Info Level2_PopUp_PlayPressed = new Info("Level2_PopUp_PlayPressed", 40);
    public static readonly Info Level2_LevelOpened = new Info("Level2_LevelOpened", 41);
    public static readonly Info Level2_Move1 = new Info("Level2_Move1", 42);
    public static readonly Info Level2_Move2 = new Info("Level2_Move2", 43);
    public static readonly Info Level2_FinishAim = new Info("Level2_FinishAim", 44);
    public static readonly Info Level2_EndLevelPopUp = new Info("Level2_EndLevelPopUp", 45);
    public static readonly Info Level2_EndLevelPopUp_Continue = new Info("Level2_EndLevelPopUp_Continue", 46);
    /// <summary>
    /// Second task, ids 47 to 49: each step has a SkipToLevel3 twin with the same id, and closing
    /// the pop-up, pressing next task and its skip all record 49.
    /// </summary>
    public static readonly Info Task2_PopUpOpened = new Info("Task2_PopUpOpened", 47);
    public static readonly Info Task2_PopUpOpened_SkipToLevel3 = new Info("Task2_PopUpOpened_SkipToLevel3", 47);
    public static readonly Info Task2_Start = new Info("Task2_Start", 48);
    public static readonly Info Task2_Start_SkipToLevel3 = new Info("Task2_Start_SkipToLevel3", 48);
    public static readonly Info Task2_ClosePopUp = new Info("Task2_ClosePopUp", 49);
    public static readonly Info Task2_PressNextTask = new Info("Task2_PressNextTask", 49);
    public static readonly Info Task2_NextTask_SkipToLevel3 = new Info("Task2_NextTask_SkipToLevel3", 49);
		
    /// <summary>
    /// Third level, ids 50 to 55: 50 covers both ways of entering and 53 both the aim highlight
    /// finish and the skipped step.
    /// </summary>
    public static readonly Info Level3_PlayInRules = new Info("Level3_PlayInRules", 50);
    public static readonly Info Level3_PressNextLevel = new Info("Level3_PressNextLevel", 50);
    public static readonly Info Level3_PressPlayInPopUp = new Info("Level3_PressPlayInPopUp", 51);
    public static readonly Info Level3_Move1 = new Info("Level3_Move1", 52);
    public static readonly Info Level3_AimHighLight_Finish = new Info("Level3_AimHighLight_Finish", 53);
    public static readonly Info Level3_SkipStep2 = new Info("Level3_SkipStep2", 53);
    public static readonly Info Level3_EndLevelPopUp = new Info("Level3_EndLevelPopUp", 54);
    public static readonly Info Level3_EndLevelPopUp_Continue = new Info("Level3_EndLevelPopUp_Continue", 55);

    /// <summary>
    /// Fourth level, ids 56 to 59, one entry per id.
    /// </summary>
    public static readonly Info Level4_PopUp_Opened = new Info("Level4_PopUp_Opened", 56);
    public static readonly Info Level4_PopUp_PlayPressed = new Info("Level4_PopUp_PlayPressed", 57);
    public static readonly Info Level4_Move1 = new Info("Level4_Move1", 58);
    public static readonly Info Level4_EndLevelPopUp_Continue = new Info("Level4_EndLevelPopUp_Continue", 59);
		
    /// <summary>
    /// Third task, ids 60 to 62: each step pairs with a SkipToLevel5 variant on the same id.
    /// </summary>
    public static readonly Info Task3_Start = new Info("Task3_Start", 60);
    public static readonly Info Task3_Start_SkipToLevel5 = new Info("Task3_Start_SkipToLevel5", 60);
    public static readonly Info Task3_DecoreChoosen = new Info("Task3_DecoreChoosen", 61);
    public static readonly Info Task3_DecoreChoosen_SkipToLevel5 = new Info("Task3_DecoreChoosen_SkipToLevel5", 61);
    public static readonly Info Task3_NicknameReady = new Info("Task3_NicknameReady", 62);
    public static readonly Info Task3_Nickname_SkipToLevel5 = new Info("Task3_Nickname_SkipToLevel5", 62);
		
    /// <summary>
    /// Fifth level and fourth task, ids 63 to 66; 66 is shared with the skip to level 6.
    /// </summary>
    public static readonly Info Level5_PopUp_Opened = new Info("Level5_PopUp_Opened", 63);
    public static readonly Info Level5_Move1 = new Info("Level5_Move1", 64);
    public static readonly Info Level5_EndLevelPopUp_Continue = new Info("Level5_EndLevelPopUp_Continue", 65);
		
    public static readonly Info Task4_Start = new Info("Task4_Start", 66);
    public static readonly Info Task4_Start_SkipToLevel6 = new Info("Task4_Start_SkipToLevel6", 66);
    /// <summary>
    /// Levels six and seven, ids 67 to 70, each a play press followed by the end-of-level continue.
    /// </summary>
    public static readonly Info Level6_PopUp_PlayPressed = new Info("Level6_PopUp_PlayPressed", 67);
    public static readonly Info Level6_EndLevelPopUp_Continue = new Info("Level6_EndLevelPopUp_Continue", 68);
    public static readonly Info Level7_PopUp_PlayPressed = new Info("Level7_PopUp_PlayPressed", 69);
    public static readonly Info Level7_EndLevelPopUp_Continue = new Info("Level7_EndLevelPopUp_Continue", 70);
    /// <summary>
    /// Ids 71 and 72 hold placeholder entries named SkippedStep, so the id sequence has no gaps.
    /// </summary>
    public static readonly Info SkippedStep71 = new Info("SkippedStep71", 71);
    public static readonly Info SkippedStep72 = new Info("SkippedStep72", 72);
    /// <summary>
    /// Tasks five to ten, ids 73 to 78: each start shares its id with the skip to the following
    /// level, and task ten's skip names level 14.
    /// </summary>
    public static readonly Info Task5_Start = new Info("Task5_Start", 73);
    public static readonly Info Task5_Start_SkipToLevel8 = new Info("Task5_Start_SkipToLevel8", 73);
    public static readonly Info Task6_Start = new Info("Task6_Start", 74);
    public static readonly Info Task6_Start_SkipToLevel9 = new Info("Task6_Start_SkipToLevel9", 74);
    public static readonly Info Task7_Start = new Info("Task7_Start", 75);
    public static readonly Info Task7_Start_SkipToLevel10 = new Info("Task7_Start_SkipToLevel10", 75);
    public static readonly Info Task8_Start = new Info("Task8_Start", 76);
    public static readonly Info Task8_Start_SkipToLevel11 = new Info("Task8_Start_SkipToLevel11", 76);
    public static readonly Info Task9_Start = new Info("Task9_Start", 77);
    public static readonly Info Task9_Start_SkipToLevel12 = new Info("Task9_Start_SkipToLevel12", 77);
    public static readonly Info Task10_Start = new Info("Task10_Start", 78);
    public static readonly Info Task10_Start_SkipToLevel14 = new Info("Task10_Start_SkipToLevel14", 78);
	
	
    /// <summary>
    /// Plain holder of a title and an id; both fields are public and writable, so a changed value
    /// is seen by every user of the shared static instance.
    /// </summary>
    public class Info
    {
        public int id;
        public string title;

        /// <summary>
        /// Takes title first and id second, the reverse of the field order.
        /// </summary>
        public Info(string title, int id)
        {
            this.id = id;
            this.title = title;
        }
    }
}
