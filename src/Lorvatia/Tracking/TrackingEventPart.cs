 namespace Lorvatia.Tracking
{
public enum TrackingEventPart
{
	/// <summary>
	/// INVALID is -1 because 0 is not a valid part either; the values below are explicit and not in
	/// line order.
	/// </summary>
	INVALID = -1,
	
	//Buildings
	Building01 = 59,
	Building02 = 58,
	Gate01 = 50,
	Gate02 = 51,
	Gate02b = 60,
	Tower02 = 52,
	Tower03 = 53,
	TowerClock01 = 54,
	Wall01 = 55,
	Wall01Door = 56,
	Wall02 = 57,
	
	//DecoElems
	BalloonRed = 120,
	BushPink = 71,
	Cat01 = 79,
	Cloud = 97,
	Dog01 = 82,
	Dragon = 96,
	Emblem = 103,
	Flag = 106,
	Flower = 74,
	Ghost = 87,
	Guard = 90,
	Horse01 = 84,
	Pond = 112,
	Royal = 93,
	Torch = 100,
	Tree = 77,
	Well = 109,
	
	BushYello = 72,
	Cat02 = 80,
	Cloud92 = 98,
	Dog02 = 83,
	Emblem02 = 104,
	Flag02 = 107,
	Flower02 = 75,
	Ghost02 = 88,
	Guard02 = 91,
	Horse02 = 85,
	Pond02 = 113,
	Royal02 = 94,
	Torch02 = 101,
	Tree02 = 78,
	Well02 = 110,
	
	//Inventory
	Ball = 200,
	Book = 201,
	Car = 202,
	Clock = 203,
	Guitar = 204,
	Pencil = 205,
	Puzzle = 206,
	Teddy = 207,
	Doll = 208,
	Boat = 209,
	Train = 210,
	Bike = 211,
	Kite = 212,
	Paper = 213,
	Robot = 214,
	Cards = 215,
	Plane = 216,
	Dinosaur = 217,
	Picture = 218,
	Drum = 219,

	Bread = 220,
	Cake = 221,
	Water = 222,
	Tea = 223,
	Chocolate = 224,
	Ice_Cream = 225,
	Pizza = 226,
	Spagetti = 227,
	Apple = 228,
	Orange = 229,
	Melon = 230,
	Banana = 231,
	Carrot = 232,
	Tomato = 233,
	Milk = 234,
	Egg = 235,
	Cheese = 236,
	Ham = 237,
	Cereals = 238,
	Juice = 239,

	Elephant = 240,
	Bear = 241,
	Monkey = 242,
	Lion = 243,
	Tiger = 244,
	Fish = 245,
	Duck = 246,
	Frog = 247,
	Bird = 248,
	Butterfly = 249,
	Cat = 250,
	Dog = 251,
	Mouse = 252,
	Rabbit = 253,
	Cow = 254,
	Horse = 255,
	Pig = 256,
	Sheep = 257,
	Goat = 258,
	Hen = 259,
	
	/// <summary>
	/// The navigation and action parts start at 1000 so they cannot meet the item range 200 to 259.
	/// </summary>
	ParentalControl = 1000,
	Information = 1001,
	TimeLimit = 1002,
	ClockSystem = 1003,
	AppsAndMore = 1004,
	Shop = 1005,
	BuildingElement = 1006,
	DecorationElement = 1007,
	ConstructionModule = 1008,
	
	
	//InfoPanel Navigation
	Amount = 1009,
	
	//Construction Module Navigation
	Elements = 1010,
	Grid = 1011,
	
	//ApplicationNavigation
	Inventory = 1012,
	
	//Modules
	Module1 = 1013,
	Module2 = 1014,
	Module3 = 1015,
	Sandbox = 1016,
	
	//Module TaskPart 1
	Enter = 1017,
	Exit = 1018,
	Start = 1019,
	
	//GENERAL
	
	Pressed = 1020, //when an arbitrary designated interaction happens (for buttons)
	Gain = 1021, //Clock, Info
	Activate = 1022, //Instruction, Info, Timelimit
	Value = 1023, //Instruction, Info
	/// <summary>
	/// Buy is used for inventory purchases as well as shop purchases.
	/// </summary>
	Buy = 1024, //not only for the shop but for inventory too
	
	//Module Tasks
	DifficultyEasy = 1025,
	DifficultyMedium = 1026,
	DifficultyHard = 1027,
	
	TutorialButton = 1028, // shows the Tutorial for the current Task
	TaskButton = 1029, // brings you from Tutorial to Task
	FailedAttempt = 1030, // if you chose a wrong number/symbol
	ResultScreen = 1031, // if you completed the task correctly
	
	/// <summary>
	/// The hare coin is tracked as RabbitThaler.
	/// </summary>
	MouseThaler = 1032,
	OwlThaler = 1033,
	RabbitThaler = 1034,
	BeeThaler = 1035,
	
	EastGerman = 1036,
	WestGerman = 1037,
	
	Cancel = 1038,
	
	TopicRoom = 1039,
	TopicKitchen = 1040,
	TopicGarden = 1041,
	
	Dictionary = 1042,
	Word = 1043,
	Active = 1044,
	ActiveWords = 1045,
	InactiveWords = 1046,
	FullVersionButtonPressed = 1047,
}
}
