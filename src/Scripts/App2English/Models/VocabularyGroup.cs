 /*
  * Vocabulary groups numbered implicitly from None at 0 to Tree_rightHand_side at 29, so an unset
  * field reads as None; appending keeps the existing numbers, while inserting a member shifts
  * every later value.
  */
 namespace Scripts.App2English.Models
{
    public enum VocabularyGroup
    {
        None,
        Bookshelf_top,
        Bookshelf_bottom,
        Windowsill,
        Bed,
        Carpet,
        Floor,
        Table,
        Table_leg,
        Wall,
        Window,
        Dining_table_right,
        Dining_table_middle,
        Dining_table_left,
        Stove_top,
        Stove_bottom,
        Fruit_bowl_right,
        Fruit_bowl_left,
        Fridge_top,
        Fridge_bottom,
        Fridge_door,
        Shelf,
        Enclosure_top_left,
        Enclosure_top_middle,
        Enclosure_top_right,
        Enclosure_bottom_left,
        River,
        Bushes,
        Tree_leftHand_side,
        Tree_rightHand_side
    }
}
