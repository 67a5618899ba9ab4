/// <summary>
/// Entry to the player's saved progress.
/// </summary>
public class Main
{
    static Main single;

    UserData userData = new UserData();

    public static Main Sington()
    {
        if (single == null)
        {
            single = new Main();
        }
        return single;
    }

    public UserData GetUserData()
    {
        return userData;
    }
}
