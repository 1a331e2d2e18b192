// Stand-in for the Branch Unity SDK (global namespace), a deep-link and referral service that is not here: its project settings.
public class BranchData
{
    private static readonly BranchData instance = new BranchData();

    public bool simulateFreshInstalls;

    public static BranchData Instance
    {
        get { return instance; }
    }
}
