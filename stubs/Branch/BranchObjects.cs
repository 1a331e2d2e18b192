// Stand-in for the Branch Unity SDK (global namespace), a deep-link and referral service that is not here: the shared content and link.
public class BranchUniversalObject
{
    public int contentIndexMode;
    public string canonicalIdentifier;
    public string title;
    public string contentDescription;
    public string imageUrl;
}

public class BranchLinkProperties
{
    public string feature;
    public string channel;
}
