/*
 * Vocabulary words numbered implicitly in three blocks of twenty, 0 to 19, 20 to 39 and 40 to 59,
 * with None last at 60, so an unset field reads as Ball, not None. Each word sits 200 below its
 * same-named TrackingEventPart member, for example Cheese is 36 here and 236 there.
 */
namespace Scripts.App2English.Models
{
    public enum VocabularyIdentifier
    {
        Ball,
        Book,
        Car,
        Clock,
        Guitar,
        Pencil,
        Puzzle,
        Teddy,
        Doll,
        Boat,
        Train,
        Bike,
        Kite,
        Paper,
        Robot,
        Cards,
        Plane,
        Dinosaur, 
        Picture,
        Drum,

        Bread,
        Cake,
        Water,
        Tea,
        Chocolate,
        Ice_Cream,
        Pizza,
        Spagetti,
        Apple,
        Orange,
        Melon,
        Banana,
        Carrot,
        Tomato,
        Milk,
        Egg,
        Cheese,
        Ham,
        Cereals,
        Juice,

        Elephant,
        Bear,
        Monkey,
        Lion,
        Tiger,
        Fish,
        Duck,
        Frog,
        Bird,
        Butterfly,
        Cat,
        Dog,
        Mouse,
        Rabbit,
        Cow,
        Horse,
        Pig,
        Sheep,
        Goat,
        Hen,
        /// <summary>
        /// None follows Hen at 60, so adding a word before it moves None to 61.
        /// </summary>
        None

    }
}
