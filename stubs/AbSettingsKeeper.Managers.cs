// Stand-in for the maker's AbSettingsKeeper library (not available): which registry hive a store uses.
namespace AbSettingsKeeper.Managers
{
    public enum ManagerType
    {
        CurrentUser,
        LocalMachine
    }
}
