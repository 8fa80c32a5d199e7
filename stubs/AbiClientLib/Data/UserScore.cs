// Stand-in for the game server's client library (not to be had here): a player's score record, as the profile
// request answers it. It holds the same fields as the player record (User), under the server's own names.
namespace AbiClientLib.Data
{
    public class UserScore : User
    {
    }
}
