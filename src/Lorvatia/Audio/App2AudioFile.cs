 /*
  * Numbers audio clips by name in blocks set by explicit starting values: app start, parental and
  * lock-down prompts below 100, module info from 100, intro difficulty from 200, topic prompts in
  * steps of 50 from 300, articles and Module3 from 500, feedback from 600, rewards from 700, build
  * from 800, shop from 900, vocabulary book from 1000 and effects from 1200.
  */
 namespace Lorvatia.Audio
{
public enum App2AudioFile
{
	INVALID = 0,
	OpeningOnAppstart_FirstTime = 1,
	/// <summary>
	/// Members without a value count on from the last explicit one, so OpeningOnAppstart_Return is
	/// 2, OpeningOnAppstart_Return_Opt_Append is 3, KaterMau is 4 and KaterMau2 is 5.
	/// </summary>
	OpeningOnAppstart_Return,
	OpeningOnAppstart_Return_Opt_Append,
	/// <summary>
	/// The same names carry other numbers in AudioFile, where KaterMau is 2, so casting between the
	/// two enums by number gives a different clip.
	/// </summary>
	KaterMau,
	KaterMau2,
	
	ParentalControl_Info = 6,
	
	AppLockDown_5 = 7, 
	AppLockDown_10, 
	AppLockDown_15, 
	AppLockDown_Activated, 
	AppLockDown_Delayed, 
	AppLockDown_ActivatedModuleEnd,
	
	ModuleInfo_1 = 100,													//100
	ModuleInfo_2,
	ModuleInfo_3,
	ModuleOverview,
	ModuleOverview_Return,
	ThalerInfo_Mouse,
	ThalerInfo_Owl,
	ThalerInfo_Hare,
	ThalerInfo_Bee,
	
	//IntroDifficulty 200s
	Topicarea1_IntroDifficulty = 200,
	Topicarea2_IntroDifficulty,
	Topicarea3_IntroDifficulty,
	Module_Inactivity = 250,
	
	//Topic 300s
	Module1_FirstTime_Topic_Toys = 300,
	Module1_FirstReturn_Topic_Toys,
	Module1_Return_Topic_Toys,
	Module1_Tutorial_Topic_Toys,
	Module1_Task_Topic_Toys,
	
	Module1_FirstTime_Topic_Food = 350,
	Module1_FirstReturn_Topic_Food,
	Module1_Return_Topic_Food,
	Module1_Tutorial_Topic_Food,
	Module1_Task_Topic_Food,
	
	Module1_FirstTime_Topic_Animals = 400,
	Module1_FirstReturn_Topic_Animals,
	Module1_Return_Topic_Animals,
	Module1_Tutorial_Topic_Animals,
	Module1_Task_Topic_Animals,
	
	//CorrectResult 405s
	Module1_CorrectResult_Toys = 405,
	Module1_CorrectResult_Food,
	Module1_CorrectResult_Animals,
	
	//Article 500s
	Module2_FirstTime = 500,
	Module2_Return,
	Module2_Tutorial,
	Module2_Task_FindThe,
	Module2_Task_FindThee,
	
	Module3_FirstTime = 550,
	Module3_Return_Difficulty1,
	Module3_Return_Difficulty2And3,
	Module3_Tutorial_Difficulty1,
	Module3_Tutorial_Difficulty2,
	Module3_Tutorial_Difficulty3,
	Module3_Task,
	
	//600s
	General_Feedback_CorrectResult = 600,
	General_Feedback_WrongResult,
	
	//Rewards 700s
	Reward_Generic = 700,
	Reward_Mouse,
	Reward_Mouse_Owl,
	Reward_Mouse_Owl_Hare,
	Reward_Bee,
	Reward_Finish_Overview,
	
	Build_Intro_No_Pieces = 800,
	Build_Intro_Return,
	Build_Tutorial,
	Build_Piece_Feedback,
	Build_Deco_Feedback,
	
	Shop_Into = 900,
	Shop_Purchase_Confirm,
	Shop_Return,
	Shop_Thaler, //ThalersOverview like you got
	Shop_Purchase_4, //ThalersOverview like you purchased
	Shop_Purchase_3, //if you got x points, you purchased these things
	Shop_Not_Enough_Thalers,
	
	VocabularyBook_Tutorial = 1000,
	VocabularyBook_UnlearnedCardsLeft,
	
	Effect_Cash_Register = 1200,
	Effect_Feedback_Positiv,
	Effect_Thaler,
	Effect_Cat,
	Effect_Worker,
	Effect_Doorbell,
}
}
