/// <summary>
/// Walking speeds used while a stage moves heroes and folk by script.
/// </summary>
[System.Serializable]
public class CinematicsMovementSpeed
{
    public float heroWalk = 3f;
    public float folk = 3.5f;
}
