/// <summary>
/// A saved hero: its name, monster, level, pets and talent levels.
/// </summary>
[System.Serializable]
public class Hero
{
    public enum MonsterID { werewolf, vampire }

    public string name;
    public MonsterID monsterID;
    public int level = 1;
    public int selectedPet;
    /// <summary>
    /// One bit for each PetController.PetType the hero owns.
    /// </summary>
    public int pets;
    /// <summary>
    /// Level 0 to 3 of each talent, by Talents.Names.
    /// </summary>
    public int[] talents = new int[System.Enum.GetValues(typeof(Talents.Names)).Length];

    public Hero(string name, MonsterID monsterID)
    {
        this.name = name;
        this.monsterID = monsterID;
    }

    public bool hasPet(PetController.PetType pet)
    {
        return (pets & (1 << (int)pet)) != 0;
    }
}
