namespace KitManagement.Core
{
    /// <summary>
    /// The kit type a request is about. INVALID, NONE and UnKnown stand for no type.
    /// </summary>
    public enum KitRequestEnum
    {
        INVALID,
        NONE,
        UnKnown,
        Toolset,
        Platform,
        Testset
    }
}
