// Stand-in for the remote config keys of the Firebase Remote Config project, which is not to be had here:
// the six keys that the double-gold offer reads.
public enum RemoteConfigKey
{
    spend_users_gold_index,
    spend_users_get_crystal_percent,
    spend_users_get_crystal_downrate,
    not_spend_users_gold_index,
    not_spend_users_get_crystal_percent,
    not_spend_users_get_crystal_downrate
}
