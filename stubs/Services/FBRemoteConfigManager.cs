// Stand-in for the game's Firebase Remote Config client: the remote values are not to be had here, so it
// answers from a table of defaults, which a run (or a test) may change as the server's side would.
using System.Collections.Generic;

public class FBRemoteConfigManager
{
    public static Dictionary<RemoteConfigKey, float> values = Defaults();

    public static Dictionary<RemoteConfigKey, float> Defaults()
    {
        return new Dictionary<RemoteConfigKey, float>
        {
            { RemoteConfigKey.spend_users_gold_index, 1 },
            { RemoteConfigKey.spend_users_get_crystal_percent, 0.25f },
            { RemoteConfigKey.spend_users_get_crystal_downrate, 0 },
            { RemoteConfigKey.not_spend_users_gold_index, 1 },
            { RemoteConfigKey.not_spend_users_get_crystal_percent, 0.25f },
            { RemoteConfigKey.not_spend_users_get_crystal_downrate, 0 },
        };
    }

    // No purchase is made here, so no player is in the spending group.
    public bool IsSpendUserGroup()
    {
        return false;
    }

    public int GetIntValue(RemoteConfigKey key)
    {
        return (int)values[key];
    }

    public float GetFloatValue(RemoteConfigKey key)
    {
        return values[key];
    }
}
