 /*
  * Numbers every audio clip explicitly, grouped under scene comments into app start, module map,
  * the three modules, reward, build and shop, followed by clock time readings, later tutorial and
  * feedback lines, and sound effects. Values run without gaps from 0 to 171 as written, and the
  * effects then continue implicitly from 172. The same names hold other numbers in App2AudioFile,
  * so a value can't be carried from one enum to the other by cast.
  */
 namespace Lorvatia.Audio
{
public enum AudioFile
{
	INVALID = 0,
	OpeningOnAppstart_FirstTime = 1,
	KaterMau = 2,
	OpeningOnAppstart_Return = 3,
	OpeningOnAppstart_Return_Opt_Append = 4,
	
	//ModuleMaps.Scene
	ParentalControl_Info = 5,
	
	AppLockDown_5 = 6, 
	AppLockDown_10 = 7, 
	AppLockDown_15 = 8, 
	AppLockDown_Activated = 9, 
	AppLockDown_Delayed = 10, 
	AppLockDown_ActivatedModuleEnd = 11,
	
	ModuleInfo_1 = 12,
	ModuleInfo_2 = 13,
	ModuleInfo_3 = 14,
	ModuleOverview = 15,
	ModuleOverview_Return = 16,
	ThalerInfo_Mouse = 17,
	ThalerInfo_Owl = 18,
	ThalerInfo_Hare = 19,
	ThalerInfo_Bee = 20,
	
	//Module1.Scene
	Module1_IntroDifficulty = 21,
	Module1_IntroTutorial = 22,
	Module1_IntroTutorial_2 = 23,
	Module_Inactivity = 24,
	Module1_Task = 25,
	/// <summary>
	/// Card values are twelve fixed numbers, 7 to 13 and then 15, 17, 18, 19 and 24, at consecutive
	/// ids 26 to 37; a card number outside that set has no clip.
	/// </summary>
	Module1_CardValue_7 = 26,
	Module1_CardValue_8 = 27,
	Module1_CardValue_9 = 28,
	Module1_CardValue_10 = 29,
	Module1_CardValue_11 = 30,
	Module1_CardValue_12 = 31,
	Module1_CardValue_13 = 32,
	Module1_CardValue_15 = 33,
	Module1_CardValue_17 = 34,
	Module1_CardValue_18 = 35,
	Module1_CardValue_19 = 36,
	Module1_CardValue_24 = 37,
	Module1_Intro_Return = 38,
	Module1_CorrectResult = 39,
	Module1_WrongResult = 40,
	
	//Module2.Scene
	Module2_IntroDifficulty = 41,
	Module2_IntroTutorial = 42,
	Module2_Task = 43,
	/// <summary>
	/// Same twelve card values as Module1, here at ids 44 to 55.
	/// </summary>
	Module2_CardValue_7 = 44,
	Module2_CardValue_8 = 45,
	Module2_CardValue_9 = 46,
	Module2_CardValue_10 = 47,
	Module2_CardValue_11 = 48,
	Module2_CardValue_12 = 49,
	Module2_CardValue_13 = 50,
	Module2_CardValue_15 = 51,
	Module2_CardValue_17 = 52,
	Module2_CardValue_18 = 53,
	Module2_CardValue_19 = 54,
	Module2_CardValue_24 = 55,
	Module2_Task_2 = 56,
	Module2_Return = 57,
	Module2_Correct = 58,
	Module2_Wrong = 59,
	
	//Module3.Scene
	Module3_IntroDifficulty = 60,
	Module3_IntroTutorial_Easy = 61,
	Module3_IntroTutorial_Easy_2 = 62,
	Module3_IntroTutorial_End = 63,
	Module3_Intro_Easy = 64,
	/// <summary>
	/// Same twelve card values again, here at ids 65 to 76.
	/// </summary>
	Module3_CardValue_7 = 65,
	Module3_CardValue_8 = 66,
	Module3_CardValue_9 = 67,
	Module3_CardValue_10 = 68,
	Module3_CardValue_11 = 69,
	Module3_CardValue_12 = 70,
	Module3_CardValue_13 = 71,
	Module3_CardValue_15 = 72,
	Module3_CardValue_17 = 73,
	Module3_CardValue_18 = 74,
	Module3_CardValue_19 = 75,
	Module3_CardValue_24 = 76,
	Module3_IntroTutorial_Medium = 77,
	Module3_IntroTutorial_Medium_WestDeutsch = 78,
	Module3_IntroTutorial_Medium_OstDeutsch = 79,
	Module3_IntroTutorial_Medium_2 = 80,
	Module3_Intro_Medium = 81,
	Module3_Task = 82,
	Module3_IntroTutorial_Hard = 83,
	Module3_IntroTutorial_Hard_2 = 84,
	Module3_Task_1 = 85,
	Module3_Task_2 = 86,
	Module3_Intro_Return = 87,
	Module3_CorrectResult = 88,
	Module3_WrongResult = 89,
	
	//Reward.Scene
	Reward_Generic = 90,
	Reward_Mouse = 91,
	Reward_Mouse_Owl = 92,
	Reward_Mouse_Owl_Hare = 93,
	Reward_Bee = 94,
	Reward_Finish_Overview = 95,
	
	//Build.Scene
	Build_Intro_No_Pieces = 96,
	Build_Intro_Return = 97,
	Build_Tutorial = 98,
	Build_Piece_Feedback = 99,
	Build_Deco_Feedback = 100,
	
	//Shop.Scene
	Shop_Into = 101,
	Shop_Purchase_Confirm = 102,
	Shop_Return = 103,
	Shop_Thaler = 104, //ThalersOverview like you got
	Shop_Purchase_4 = 105, //ThalersOverview like you purchased
	Shop_Purchase_3 = 106, //if you got x points, you purchased these things
	Shop_Not_Enough_Thalers = 107,
	
	/// <summary>
	/// Four blocks of twelve readings, ordered differently: the whole-hour and _15 blocks run 01 to
	/// 12, while the _30 and _45 blocks start with 12 and then run 01 to 11. So TimeValue_03 is
	/// 110, TimeValue_03_30 is 123, TimeValue_03_15 is 134 and TimeValue_03_45 is 147, and an id
	/// worked out from an hour needs a different offset for each block.
	/// </summary>
	TimeValue_01 = 108,
	TimeValue_02 = 109,
	TimeValue_03 = 110,
	TimeValue_04 = 111,
	TimeValue_05 = 112,
	TimeValue_06 = 113,
	TimeValue_07 = 114,
	TimeValue_08 = 115,
	TimeValue_09 = 116,
	TimeValue_10 = 117,
	TimeValue_11 = 118,
	TimeValue_12 = 119,
	TimeValue_12_30 = 120,
	TimeValue_01_30 = 121,
	TimeValue_02_30 = 122,
	TimeValue_03_30 = 123,
	TimeValue_04_30 = 124,
	TimeValue_05_30 = 125,
	TimeValue_06_30 = 126,
	TimeValue_07_30 = 127,
	TimeValue_08_30 = 128,
	TimeValue_09_30 = 129,
	TimeValue_10_30 = 130,
	TimeValue_11_30 = 131,
	TimeValue_01_15 = 132,
	TimeValue_02_15 = 133,
	TimeValue_03_15 = 134,
	TimeValue_04_15 = 135,
	TimeValue_05_15 = 136,
	TimeValue_06_15 = 137,
	TimeValue_07_15 = 138,
	TimeValue_08_15 = 139,
	TimeValue_09_15 = 140,
	TimeValue_10_15 = 141,
	TimeValue_11_15 = 142,
	TimeValue_12_15 = 143,
	TimeValue_12_45 = 144,
	TimeValue_01_45 = 145,
	TimeValue_02_45 = 146,
	TimeValue_03_45 = 147,
	TimeValue_04_45 = 148,
	TimeValue_05_45 = 149,
	TimeValue_06_45 = 150,
	TimeValue_07_45 = 151,
	TimeValue_08_45 = 152,
	TimeValue_09_45 = 153,
	TimeValue_10_45 = 154,
	TimeValue_11_45 = 155,
	
	/// <summary>
	/// These Module3 and generic feedback clips lie outside their scene groups, after the time
	/// block.
	/// </summary>
	Module3_IntroTutorial_End_2 = 156,
	Module_Generic_CorrectResult = 157,
	Module_Generic_WrongResult = 158,
	
	KaterMau2 = 159,
	
	Module3_TutorialInstruction = 160,
	Module3_TutorialHourHandle = 161,
	Module3_TutorialMinuteHandle = 162,
	Module3_TutorialTime1 = 163,
	Module3_TutorialQuarters = 164,
	Module3_TutorialHalfAnHour = 165,
	Module3_TutorialQuarterPast = 166,
	Module3_TutorialQuarterTo = 167,
	Module3_TutorialQuarterPastTwo = 168,
	Module3_TutorialQuarterToThree = 169,
	Module3_TutorialDigital1 = 170,
	Module3_TutorialDigital2 = 171,
	
	/// <summary>
	/// Members from here on take no explicit value, so Effect_Dog is 174 and Effect_Clock1 is 179;
	/// inserting a member mid-list renumbers every effect after it.
	/// </summary>
	Effect_Cash_Register = 172,
	Effect_Feedback_Positiv,
	Effect_Dog,
	Effect_Cat,
	Effect_Church,
	Effect_Cuckoo,
	Effect_Thaler,
	Effect_Clock1
}
}
