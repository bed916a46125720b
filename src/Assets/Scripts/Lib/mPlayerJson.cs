/// <summary>
/// Groups an mPlayer, an mPlayerExt and a user id string in one object.
/// </summary>
public class mPlayerJson
{
    public mPlayer player = new mPlayer();
    public mPlayerExt playerExt = new mPlayerExt();
    public string userId = string.Empty;
}
